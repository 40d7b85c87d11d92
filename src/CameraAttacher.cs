/*
 * Follows a target transform with the camera in LateUpdate and also plays the scene's sounds.
 * Start finds the GlobalMain object, sets each source's volume from the stored music and effects
 * settings, and subscribes four handlers that each play one clip. Update pauses the ambient track
 * while the game state is PAUSE and plays it otherwise. OnDisable removes the subscriptions and
 * OnEnable adds them back once GlobalMain has been found.
 */
using UnityEngine;
using AssemblyCSharp;

public class CameraAttacher : MonoBehaviour
{
	public Transform target;
    public Vector3 newTarget;

    public AudioSource ambientSound;
    public AudioSource coinTakenSound;
    public AudioSource raceEndSound;
    public AudioSource gongSound;
    public AudioSource buttonSound;

    public AudioSource[] zendenixAudioSourceList;

    private GlobalMain gM;

    public float distance = 10f;
    public float height = 8f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;

    private Vector3 positionOffset = new Vector3 (0f, 10f, 10f);

    /// <summary>
    /// If no GlobalMain object exists, nothing is subscribed and the sources keep the volumes they
    /// already had. Stored settings are divided by 100, so a setting of 75 gives a volume of 0.75.
    /// </summary>
    void Start ()
    {
        GameObject globalObj = GameObject.Find("GlobalMain");

        if(globalObj)
        {
            gM = globalObj.GetComponent<GlobalMain>();
            gM.OnPlayCoinTakenSound += PlayCoinTakenSound;
            gM.OnRaceFinished += CurRaceFinished;
            gM.OnPlayStartEndGong += PlayGongStartEnd;
            gM.OnPlayButtonClick += PlayCkickSound;
            ambientSound.volume = gM.mGameData.MusicValue / 100f;
            coinTakenSound.volume = gM.mGameData.SoundFxValue / 100f;
            raceEndSound.volume = gM.mGameData.SoundFxValue / 100f;
            gongSound.volume = gM.mGameData.SoundFxValue / 100f;
            buttonSound.volume = gM.mGameData.SoundFxValue / 100f;
        }
    }

    public void OnDisable()
    {
        if(gM != null)
        {
            gM.OnPlayCoinTakenSound -= PlayCoinTakenSound;
            gM.OnRaceFinished -= CurRaceFinished;
            gM.OnPlayStartEndGong -= PlayGongStartEnd;
            gM.OnPlayButtonClick -= PlayCkickSound;
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so on the first enable gM is still null and Start makes
    /// the first subscription. This method only subscribes again after a disable.
    /// </summary>
    public void OnEnable()
    {
        if(gM != null)
        {
            gM.OnPlayCoinTakenSound += PlayCoinTakenSound;
            gM.OnRaceFinished += CurRaceFinished;
            gM.OnPlayStartEndGong += PlayGongStartEnd;
            gM.OnPlayButtonClick += PlayCkickSound;
        }
    }

    private void PlayCoinTakenSound()
    {
        coinTakenSound.Play();
    }

    private void CurRaceFinished()
    {
        raceEndSound.Play();
    }

    private void PlayGongStartEnd()
    {
        gongSound.Play();
    }

    private void PlayCkickSound()
    {
        buttonSound.Play();
    }

    void Update()
    {
        if(GameNavigation.CurrentState == GAME_STATE.PAUSE && ambientSound.isPlaying)
            ambientSound.Pause();

        // Play is called whenever the track is not playing outside PAUSE, so a stopped or finished
        // ambient track starts again on the next frame.
        if (GameNavigation.CurrentState != GAME_STATE.PAUSE && !ambientSound.isPlaying)
                ambientSound.Play();
    }

    void LateUpdate ()
    {
        if (!target)
            return;

        // Calculate the current rotation angles
        var wantedHeight = target.position.y + height;
        var myRotationAngle = this.transform.eulerAngles.y;
        var currentHeight = this.transform.position.y;
        
        // Eases the height toward the target's height plus height. With heightDamping 2 and a 0.02
        // s frame, the factor is 0.04, so the camera closes 4% of the gap each frame.
        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation, by which we then reposition our camera
        var currentRotation = Quaternion.Euler(myRotationAngle, 0, 0);
          
        newTarget = new Vector3 (target.position.x, target.position.y, target.position.z);

        transform.position = newTarget;
        // The rotation is about the X axis, which leaves Vector3.left unchanged. So this step
        // places the camera distance units along world +x from the target, and the next line
        // replaces only its height.
        transform.position -= currentRotation * Vector3.left * distance;
        transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);

        transform.LookAt (newTarget);
    }
}
