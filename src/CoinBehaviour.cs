/*
 * Spins a coin every frame. On a trigger contact it hides the coin, emits particles, adds to
 * GlobalMain's in-game coin count and plays the coin sound.
 */
using UnityEngine;

public class CoinBehaviour : MonoBehaviour {
    public GlobalMain gM;
    public GameObject globalObj;

    public bool IsRotationEnabled = true;
    public float RotateSpeed = 0.1f;
    public Vector3 RotateVector = new Vector3 (0f, 1f, 0f);

    public MeshRenderer CoinMeshRenderer;
    private ParticleSystem CoinTakenParticle;

	// Use this for initialization
	void Start ()
	{
        globalObj = GameObject.Find("GlobalMain");
        if(globalObj)
            gM = globalObj.GetComponent<GlobalMain>();

	    CoinTakenParticle = GetComponentInChildren<ParticleSystem>();
        CoinMeshRenderer = GetComponent<MeshRenderer>();
	 
	}

    public void Update ()
    {
        // The rotation is per frame and not scaled by time: the default speed of 0.1 turns the
        // coin 5 degrees around world y each frame.
        if (IsRotationEnabled)
            transform.Rotate (RotateVector, RotateSpeed * 50f, Space.World);
    }

    void OnTriggerEnter(Collider other)
    {
        // Only this coin's tag is checked, not the other collider's. Coin5 adds 50 and Coin10 adds
        // 100, and turning off the collider stops a second pickup.
        if(this.tag == "Coin5")
        {
            collider.enabled = false;
            CoinMeshRenderer.enabled = false;
            CoinTakenParticle.Emit(10);
            gM.PlayerCollectedCoinInGame += 50;
            gM.PlayCoinTakenSound();
        }
        if(this.tag == "Coin10")
        {
            collider.enabled = false;
            CoinMeshRenderer.enabled = false;
            CoinTakenParticle.Emit(10);
            gM.PlayerCollectedCoinInGame += 100;
            gM.PlayCoinTakenSound();
        }
    }
}
