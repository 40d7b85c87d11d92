using UnityEngine;

/// <summary>
/// Destroys its object timeOut seconds after Awake.
/// </summary>
public class TimedObjectDestructorBehaviour : MonoBehaviour
{
    public float timeOut = 0.5f;
    public bool detachChildren;

    public void Awake()
    {
        Invoke("DestroyNow", timeOut); //Il tempo dopo il quale deve essere distrutto il gameObject
    }

    public void DestroyNow()
    {
        // Detached children remain in the scene.
        if (detachChildren)
        {
            transform.DetachChildren();
        }
        DestroyObject(transform.gameObject); //Distrugge l'attuale game object
    }
}
