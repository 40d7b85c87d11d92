/*
 * Drives an animal that reacts to nearby activators. Activators are found by tag on wake. Each
 * LateUpdate, CheckActivatorsDistance picks the nearest one and moves the animal between dormant,
 * idle-animating and fleeing states using two distance thresholds. While idle it plays random
 * clips from AnimationList on random timers, each with its matching sound from AnimationAudioList.
 * When an activator comes within the near range it switches to the movement clip, faces the
 * activator and moves along its own negative forward axis. A collision with an activator swaps in
 * a destroyed model and removes the animal; other collisions can block movement or release it from
 * lock-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedAnimalBehaviour : MonoBehaviour
{
    public List<string> ActivatorTagList = null;
    /// <summary>
    /// Distance below which animation wakes; it is also the search radius for the nearest
    /// activator.
    /// </summary>
    public float ActivationFarRange = 75f;
    /// <summary>
    /// Distance below which the animal flees instead of running its idle cycle.
    /// </summary>
    public float ActivationNearRange = 10f;
    public float MovingSpeed = 6f;
    public float TurningSpeed = 4f;

    public List<string> AnimationList = null;
    public int defaultAnimationIndex = 0;
    public int movementAnimationIndex = 0;

    public float AnimationMinTime = 1f;
    public float AnimationMaxTime = 5f;
    public float AnimationSoundDelayMinTime = 1f;
    public float AnimationSoundDelayMaxTime = 5f;

    /// <summary>
    /// Indexed in parallel with AnimationList: only the source at the current clip's index is
    /// played.
    /// </summary>
    public List<AudioSource> AnimationAudioList = new List<AudioSource>();

    public GameObject AnimationObject = null;
    public GameObject DestroyedAnimalObject = null;
    public String FreeLockUpTagName;
    /// <summary>
    /// While true the animal never flees, even with an activator near; a collision with
    /// FreeLockUpTagName clears it.
    /// </summary>
    public bool IsAnimalInLockUp = false;

    private List<Transform> ActivatorTransformList = new List<Transform>();
    /// <summary>
    /// Tags of colliders that do not stop movement; when null, no collision blocks movement.
    /// </summary>
    public List<String> DoesntBlockMovementTagList = null;
    private bool IsMovementBlocked = false;

    private float animationTimer = 0.0f;
    private float elapsedAnimationTimer = 0.0f;

    private float audioDelayTimer = 0.0f;
    private float elapsedAudioDelayTime = 0.0f;

    private bool IsAnimationEnabled = false;
    private bool IsAcitvatorNear = false;
    private int actualAnimtion = 0;
    private Transform lastNearActivator = null;
    /// <summary>
    /// Counts calls since the last full activator scan in GetNearActivatorTransform.
    /// </summary>
    private int checkDistanceCallCount = 0;

    public void Awake()
    {
        PauseAnim();
        // Activators are collected only here, so objects tagged after wake are never considered.
        ActivatorTransformList.Clear();
        foreach (string tag in ActivatorTagList)
        {
            GameObject[] activators = GameObject.FindGameObjectsWithTag(tag);
            foreach (GameObject activator in activators)
            {
                ActivatorTransformList.Add(activator.transform);
            }
        }

        // Reseeds the shared Unity random generator with the current millisecond, a value from 0
        // to 999.
        UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
    }

    private void PauseAnim()
    {
        // Starts the default clip, rewinds it and stops it; skipped when defaultAnimationIndex is
        // outside AnimationList.
        if (AnimationObject != null && AnimationList != null && AnimationList.Count > defaultAnimationIndex)
        {
            AnimationObject.animation.Play(AnimationList[defaultAnimationIndex]);
            AnimationObject.animation.Rewind();
            AnimationObject.animation.Stop();
        }
    }

    public void LateUpdate()
    {
        Transform nearActivator = CheckActivatorsDistance();

        if (IsAnimationEnabled)
        {
            // A near activator makes the animal flee unless it is locked up; otherwise it runs the
            // idle cycle.
            if (IsAcitvatorNear && !IsAnimalInLockUp)
            {
                SimulateAnimalMoving(nearActivator);
            }
            else
            {
                elapsedAnimationTimer += Time.deltaTime;

                if (elapsedAnimationTimer > animationTimer)
                {
                    elapsedAnimationTimer = 0.0f;

                    // Integer Random.Range excludes the upper bound; a draw equal to
                    // movementAnimationIndex keeps the previous clip, e.g. with three clips and
                    // movement index 0, drawing 0 replays whatever played last.
                    int tmpMovementIndex = UnityEngine.Random.Range(0, AnimationList.Count);
                    if (tmpMovementIndex != movementAnimationIndex)
                    {
                        actualAnimtion = tmpMovementIndex;
                    }
                    
                    if (AnimationList != null && AnimationList.Count > actualAnimtion)
                    {
                        AnimationObject.animation.Play(AnimationList[actualAnimtion]);
                    }

                    // The next clip lasts AnimationMinTime to AnimationMaxTime seconds, and the
                    // sound timer restarts with it so every clip change brings its sound.
                    animationTimer = UnityEngine.Random.Range(AnimationMinTime, AnimationMaxTime);
                    audioDelayTimer = UnityEngine.Random.Range(AnimationSoundDelayMinTime, AnimationSoundDelayMaxTime);
                    elapsedAudioDelayTime = 0.0f;
                    MuteAnimationAudio();
                    PlayAnimationAudio();
                }
                else
                {
                    // If the movement clip is still current from fleeing, the animal keeps moving
                    // straight, without turning, until the next random pick.
                    if( actualAnimtion == movementAnimationIndex )
                    {
                        SimulateAnimalMoving(null);
                    }
                }

                // The sound replays on its own random timer, independent of the clip timer.
                elapsedAudioDelayTime += Time.deltaTime;

                if (elapsedAudioDelayTime > audioDelayTimer)
                {
                    audioDelayTimer = UnityEngine.Random.Range(AnimationSoundDelayMinTime, AnimationSoundDelayMaxTime);
                    elapsedAudioDelayTime = 0.0f;
                    MuteAnimationAudio();
                    PlayAnimationAudio();
                }

            }

            // Clears roll so turning and collisions never tilt the animal sideways.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0f);
        }
    }

    private void MuteAnimationAudio()
    {
        if (AnimationAudioList != null)
        {
            foreach (AudioSource item in AnimationAudioList)
            {
                if (null != item)
                {
                    item.Stop();
                }
            }
        }
    }

    private void PlayAnimationAudio()
    {
        if (AnimationAudioList != null)
        {
            for (int index = 0; index < AnimationAudioList.Count; index++)
            {
                // Plays only the source whose index equals the current clip index.
                if (null != AnimationAudioList[index] && index == actualAnimtion)
                {
                    AnimationAudioList[index].Play();
                }
            }
        }
    }

    private void SimulateAnimalMoving(Transform refTransform)
    {
        // Clip and sound switch once on entering movement, not every frame.
        if (actualAnimtion != movementAnimationIndex)
        {
            actualAnimtion = movementAnimationIndex;
            MuteAnimationAudio();
            PlayAnimationAudio();
            AnimationObject.animation.Stop();
            AnimationObject.animation.Play(AnimationList[movementAnimationIndex]);
        }

        if (refTransform != null)
        {
            // Slerp clamps its factor to 0..1, so a TurningSpeed of 1 or more turns the animal
            // fully toward the activator in one frame.
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.LookRotation(refTransform.position - transform.position),
                TurningSpeed);
        }

        if (!IsMovementBlocked)
        {
            // Moves opposite to the facing direction, so after turning toward an activator the
            // animal backs away from it at MovingSpeed units per second.
            transform.Translate(-1 * transform.forward * MovingSpeed * Time.deltaTime, Space.World);
        }
    }

    private Transform GetNearActivatorTransform()
    {
        // The counter is incremented before the test, so a cached activator is reused for 29 calls
        // and every 30th call rescans; with no cached activator every call rescans.
        if ((checkDistanceCallCount = checkDistanceCallCount + 1) < 30 && null != lastNearActivator)
        {
            return lastNearActivator;
        }
        
        checkDistanceCallCount = 0;
        
        Transform nearActivator = null;
        float distance = ActivationFarRange;

        // Keeps the closest activator strictly inside ActivationFarRange.
        foreach (Transform tr in ActivatorTransformList)
        {
            float actualDistance = Math.Abs(Vector3.Distance(transform.position, tr.position));
            if (actualDistance < distance)
            {
                distance = actualDistance;
                nearActivator = tr;
            }
        }

        // Falls back to the first activator so there is a result even when all are out of range,
        // letting the caller measure a distance.
        if (null == nearActivator && ActivatorTransformList.Count > 0)
        {
            nearActivator = ActivatorTransformList[0];
        }
        
        lastNearActivator = nearActivator;
        
        return nearActivator;
    }

    public void OnCollisionEnter(Collision other)
    {
        if (null != DestroyedAnimalObject &&
            ActivatorTagList != null &&
            ActivatorTagList.IndexOf(other.gameObject.tag) != -1)
        {
            MuteAnimationAudio();
            DestroyedAnimalObject.SetActive(true);
            // Detaching keeps the destroyed model alive when this object is destroyed at the end
            // of the frame.
            DestroyedAnimalObject.transform.parent = null;
            AnimationObject.SetActive(false);
            Destroy(transform.gameObject);
            rigidbody.detectCollisions = false;
        }
        else
        {
            // Recomputed on every collision, so a later hit with a listed tag clears the block.
            IsMovementBlocked = ((DoesntBlockMovementTagList != null) && (-1 == DoesntBlockMovementTagList.IndexOf(other.gameObject.tag)));
            if (IsAnimalInLockUp && !String.IsNullOrEmpty(FreeLockUpTagName) && other.gameObject.tag == FreeLockUpTagName)
            {
                IsAnimalInLockUp = false;
            }
        }
    }

    /// <summary>
    /// Check distance to the activators
    /// </summary>
    /// <returns> Near activator Transform</returns>
    public Transform CheckActivatorsDistance()
    {
        Transform nearActivator = GetNearActivatorTransform();
        float distance = Math.Abs(Vector3.Distance(transform.position, nearActivator.position));

        // Only one transition happens per frame, giving hysteresis: e.g. with far 75 and near 10,
        // at distance 8 the first frame enables animation and the next sets IsAcitvatorNear;
        // moving beyond 75 first clears the near flag, then disables and pauses.
        if (!IsAnimationEnabled && distance < ActivationFarRange)
        {
            IsAnimationEnabled = true;
        }
        else if (IsAnimationEnabled && distance < ActivationNearRange)
        {
            IsAcitvatorNear = true;
        }
        else if (IsAcitvatorNear && distance > ActivationNearRange)
        {
            IsAcitvatorNear = false;
        }
        else if (IsAnimationEnabled && distance > ActivationFarRange)
        {
            IsAnimationEnabled = false;
            PauseAnim();
        }

        return nearActivator;
    }
}
