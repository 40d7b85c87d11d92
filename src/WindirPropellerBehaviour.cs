/*
 * Spins a propeller object around a world axis every frame.
 */
using UnityEngine;

public class WindirPropellerBehaviour : MonoBehaviour
{
    public GameObject WindirPropeller;

    public bool IsRotationEnabled = true;
    public float RotateSpeed = 0.5f;
    public Vector3 RotateVector = new Vector3 (0f, 0f, 1f);
	
    public void Awake ()
    {
        // Falls back to the scene object named windpropeller_head when no propeller is assigned.
        if(WindirPropeller == null)
            WindirPropeller = GameObject.Find("windpropeller_head");
    }

    public void Update ()
    {
        // Turns RotateSpeed degrees per frame, not scaled by time: 0.5 gives half a degree each
        // frame.
        if (IsRotationEnabled)
            WindirPropeller.transform.Rotate (RotateVector, RotateSpeed, Space.World);
    }
}
