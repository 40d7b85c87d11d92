/*
 * Holds wheel, joint and collider references for a vehicle part, and lowers its rigidbody's centre
 * of mass when it starts.
 */
using System.Timers;

using UnityEngine;


public class UtProperties : MonoBehaviour 
{
	 
	public Transform Wheel01;
	public Transform Wheel02;
	public Transform JoinPoint;
	public Transform mainTransform;
	
	public WheelCollider w1coll;
	public WheelCollider w2coll;
	
	public float m_wheelRotationAngle01;
 
 	public float AntiRoll = 5000;

	
	void Start () 
	{
		// Set Center of Mass
		this.rigidbody.centerOfMass = (new Vector3(0,-0.5f,0));
	}

	
	void Update () 
	{	
	}
}
