/*
 * Runs two independent timed steps on an object. Once DisablePhysicTime has passed, it freezes
 * this object's Rigidbody and those of its children, then clears its flag so that step runs once.
 * Once DisapearTime has passed, it destroys or deactivates the parent if there is one, otherwise
 * this object.
 */
using System;
using UnityEngine;

public class AssistantBehaviour : MonoBehaviour
{
    public Boolean DisablePhysicAfterDestroy = false;
    public float DisablePhysicTime = 1.0f;
    private float DisablePhysicElapsedTime = 0.0f;

    public Boolean IsDisapear = false;
    public float DisapearTime = 1.0f;
    private float DisapearElapsedTime = 0.0f;
    public Boolean DestroyAfterDisapear = false;

    public void LateUpdate()
    {
        if (DisablePhysicAfterDestroy)
        {
            DisablePhysicElapsedTime += Time.deltaTime;
            if (DisablePhysicElapsedTime > DisablePhysicTime)
            {
                Rigidbody rigidBody = this.GetComponent<Rigidbody>();
                if (null != rigidBody)
                {
                    rigidBody.detectCollisions = false;
                    rigidBody.useGravity = false;
                    rigidBody.constraints = RigidbodyConstraints.FreezeAll;
                }

                // GetComponentsInChildren also returns this object's own Rigidbody, so the root
                // gets the same settings a second time.
                Rigidbody[] componentsInChildren = this.GetComponentsInChildren<Rigidbody>();
                foreach (var child in componentsInChildren)
                {
                    if (null != child)
                    {
                        child.detectCollisions = false;
                        child.useGravity = false;
                        child.constraints = RigidbodyConstraints.FreezeAll;
                    }
                }

                // Clearing the flag stops the elapsed time from being rechecked.
                DisablePhysicAfterDestroy = false;
            }
        }

        if (IsDisapear)
        {
            DisapearElapsedTime += Time.deltaTime;
            if (DisapearElapsedTime > DisapearTime)
            {
                if (DestroyAfterDisapear)
                {
                    // Acts on the parent so the whole hierarchy goes, not just this child.
                    if (null != transform.parent)
                    {
                        DestroyImmediate(transform.parent.gameObject);
                    }
                    else
                    {
                        DestroyImmediate(transform.gameObject);
                    }
                }
                else
                {
                    // Deactivation stops LateUpdate, so this branch runs once.
                    if (null != transform.parent)
                    {
                        transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
