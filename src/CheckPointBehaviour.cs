using UnityEngine;

public class CheckPointBehaviour : MonoBehaviour
{
    public GameObject globalObj;
    public GlobalMain gM;
    public GameObject mCheatGate;

	// Use this for initialization
	void Start ()
	{
        globalObj = GameObject.Find("GlobalMain");
        if(globalObj)
            gM = globalObj.GetComponent<GlobalMain>();

        if(mCheatGate != null)
            mCheatGate.SetActive(true);
	}

    /// <summary>
    /// Re-arms this checkpoint and re-shows the gate whenever this checkpoint is enabled, because
    /// passing them turns their colliders off and passing the finish hides the gate.
    /// </summary>
    void OnEnable()
    {
        collider.enabled = true;
        if(mCheatGate != null)
        {
            mCheatGate.collider.enabled = true;
            mCheatGate.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("CheckPointBehaviour.OnTriggerEvent other.tag: " + other.tag);
        if(other.tag == "PlayerObjects")
        {
            // The start trigger disables its own collider so it fires once per enable and cannot
            // restart the timer on a second pass.
            if(tag == "checkpoint_start")
            {
                collider.enabled = false;
                gM.InGameTimerEnabled = true;
                gM.CheckPointStartColliderFired();
                gM.PlayGongSound();
            }
            if(tag == "checkpoint_end")
            {
                if(mCheatGate != null)
                {
                    // The gate's collider is turned off before the gate object is hidden.
                    mCheatGate.collider.enabled = false;
                    mCheatGate.SetActive(false);
                }

                collider.enabled = false;
                gM.CheckPointFinishColliderFired();
                gM.PlayGongSound();
            }
        }
    }
}
