/*
 * When something with a tag in DestroyerTagList hits this object, the assistant object is moved to
 * this transform's pose and activated. It takes over the standard object's rigidbody velocity, and
 * then the standard object is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZendenixBehaviour : MonoBehaviour 
{

	private Transform myTransform;

	public GameObject StandardObject;

	public GameObject AssistantObject;

	public List<string> DestroyerTagList;

	public void Awake()
	{
		this.myTransform = this.transform;
	}

	public void OnCollisionEnter(Collision collision)
	{
		// Tags must match exactly. Any other collision does nothing.
		if(this.DestroyerTagList.IndexOf(collision.gameObject.tag)!=-1)
		{
			if(this.AssistantObject!=null)
			{
				this.AssistantObject.transform.position = this.myTransform.position;
				this.AssistantObject.transform.localRotation = this.myTransform.localRotation;
				this.AssistantObject.SetActive(true);
				// The assistant's own rigidbody gets the velocity. Without one, only direct
				// children receive it.
				if(this.AssistantObject.rigidbody && this.StandardObject!=null && this.StandardObject.rigidbody)
				{
					this.AssistantObject.rigidbody.velocity = this.StandardObject.rigidbody.velocity;
				}
				else
				{
					for(int i=0;i<this.AssistantObject.transform.childCount;i++)
					{
						Transform child = this.AssistantObject.transform.GetChild(i);
						if(child!=null && child.rigidbody!=null)
						{
							// Kinematic children are skipped.
							if(this.StandardObject!=null && this.StandardObject.rigidbody && !child.rigidbody.isKinematic)
							{
								child.rigidbody.velocity = this.StandardObject.rigidbody.velocity;
							}
						}
					}
				}
			}
			if(this.StandardObject!=null)
			{
				// The standard object is disabled only after its velocity has been read.
				this.StandardObject.SetActive(false);
			}
		}
	}
}
