/*
 * Sets up a level scene when it starts. It finds the GlobalMain object and, through its game data,
 * shows the bought tractor with a trailer and cargo chosen by the current level, points the
 * cameras at that tractor, and toggles plants and start/finish gates from the player's options. If
 * no GlobalMain object is found, none of this setup runs. GetCargoDistance measures how far each
 * cargo piece is from the trailer.
 */
using UnityEngine;

using AssemblyCSharp;

public class GameMain : MonoBehaviour {
   	public int initW = 1024;
    public int initH = 768;

    public bool bGasPressed = false;   
    public Vector2 CenterPoint; 	

	public GameObject globalObj;
 	public GlobalMain gM;
 	
	public int ScWidth;
 	public int ScHeight;	
 	public float aspect;
 	
 	public Transform[] CameraTargerTractorList;		
 	public GameObject[] TractorList; 	
 	public GameObject TractorTrailer; 	
 	private GameObject curTractor;
 	private Transform curTractorTransform;

   	public GameObject[] UtanfutoList; 	
	
   	public GameObject[] CargoListUT01; 	 	
   	public GameObject[] CargoListUT02;
	
	public Rigidbody[] UT_ConnectedBody;

 	private GameObject activeTrailer;
 	private GameObject activeCargoContainer;
  
	// Use this for initialization
	void Start () {

	 	activeTrailer = null;
	 	
        globalObj = GameObject.Find("GlobalMain");
        
		if(globalObj)
	 	{
	 		gM = globalObj.GetComponent<GlobalMain>();
	 		
			InitGameToPlay();
			
			SetPlants();
			SetStartFinishGate();
	 	} 	 
	}	

	private void InitGameToPlay()
	{			
			foreach(GameObject go in TractorList)
			{
				go.SetActive(false);
			} 
			
			// A bought tractor number past the list falls back to the first tractor, and the same
			// index picks its camera target below, so both arrays need an entry for every tractor.
			int tractorNr = gM.mGameData.PlayerBoughtTractorNum;
			if(tractorNr < TractorList.Length)
			{
 				curTractor = TractorList[tractorNr];
 			}
 			else
 			{
 				tractorNr = 0;
 				curTractor = TractorList[0];
 			}

 			InitSelectedTractor(curTractor);
 			
			// Both camera scripts get the same target. LEFT mode enables CameraAttacher and every
			// other mode enables CarSmoothFollow, and each script must exist in the scene.
			CameraAttacher ca     = (CameraAttacher) FindObjectOfType(typeof(CameraAttacher));			
			ca.target             = CameraTargerTractorList[tractorNr];
			CarSmoothFollow csf   = (CarSmoothFollow) FindObjectOfType(typeof(CarSmoothFollow));			
			csf.target 		      = CameraTargerTractorList[tractorNr];
			
			if(gM.mCurrentPlayCameraMode == CAMERA_MODE.LEFT)
			{
				ca.enabled            = true;				
				csf.enabled           = false;
			}
			else
			{
				ca.enabled            = false;				
				csf.enabled           = true;
			}  
			
			// Only the chosen tractor's audio is switched on here.
			CameraTargerTractorList[tractorNr].audio.enabled = true;

			curTractorTransform = CameraTargerTractorList[tractorNr];
	}
 
	private void InitSelectedTractor(GameObject tractor)
	{
		tractor.SetActive(true);		
		// Each call advances the level's cargo rotation in round mode, so this runs once per scene
		// start.
		int cargoNr = gM.mGameData.CurrentLevelData.GetTractorCargoNr();
		if(cargoNr > CargoListUT01.Length)
			cargoNr = 0;
		int trailerType = gM.mGameData.CurrentLevelData.TrailerData[cargoNr];
		// Only trailer types 0 and 1 are used; any higher value falls back to 0.
		if(trailerType > 1)
			trailerType = 0;		
		activeTrailer = UtanfutoList[trailerType];
		activeTrailer.SetActive(true);
		// Trailer 0 takes cargo from CargoListUT01 and trailer 1 from CargoListUT02, indexed by
		// the same cargo number. For example, cargo 3 with TrailerData[3] = 1 activates
		// CargoListUT02[3].
		activeCargoContainer = (trailerType == 0 ? CargoListUT01 : CargoListUT02)[cargoNr];
		activeCargoContainer.SetActive(true);
	}
	
	/// <summary>
	/// How far piece cargoNr of the active cargo has got from its trailer; 0 when there is no such
	/// piece.
	/// </summary>
	public float GetCargoDistance (int cargoNr)
    {
        float points = 0;
        // Distance is measured from the child's world position to the trailer's origin.
        if(activeCargoContainer != null && cargoNr < activeCargoContainer.transform.childCount)
        	points = Vector3.Distance(activeCargoContainer.transform.GetChild(cargoNr).position, activeTrailer.transform.position);
        return points;
    }
	
	private void SetPlants()
	{
		Debug.Log("GameMain.SetPlants()  gM.mGameData.bPlants: " + gM.mGameData.bPlants);
		// GameObject.Find only returns active objects, so these must be active in the scene for
		// either branch to reach them.
		GameObject plants_grass_null = GameObject.Find("plants_grass_null");
		GameObject plants_high_null = GameObject.Find("plants_high_null");
		if(gM.mGameData.bPlants)
		{
			if(plants_grass_null != null)
			{
				plants_grass_null.SetActive(true);
			}
			if(plants_high_null != null)
			{
				plants_high_null.SetActive(true);
			}
		}
		else
		{
			if(plants_grass_null != null)
			{
				plants_grass_null.SetActive(false);
			}
			if(plants_high_null != null)
			{
				plants_high_null.SetActive(false);
			}
		}	
		
		// The tractor's blob shadow projector follows the plants option.
		SetBlobShadowProjector(gM.mGameData.bPlants);
	}
	
	private void SetBlobShadowProjector(bool active)
	{
		if(curTractor != null)
		{
		   Projector projector = curTractor.GetComponentInChildren<Projector> ();
		   if(projector != null)
		   {
			  projector.enabled = active;
		   }
		}
	}	
	
	private void SetStartFinishGate()
	{
		Debug.Log("GameMain.SetStartFinishGate()  gM.mGameData.bChallengeMode: " + gM.mGameData.bChallengeMode);
		// Uses the same lookup-and-toggle pattern as SetPlants, driven by the challenge mode
		// option.
		GameObject checkpoint_start = GameObject.Find("checkpoint_start_Prefab");
		GameObject checkpoint_finish = GameObject.Find("checkpoint_finish_Prefab");
		if(gM.mGameData.bChallengeMode)
		{
			if(checkpoint_start != null)
			{
				checkpoint_start.SetActive(true);
			}
			if(checkpoint_finish != null)
			{
				checkpoint_finish.SetActive(true);
			}
		}
		else
		{
			if(checkpoint_start != null)
			{
				checkpoint_start.SetActive(false);
			}
			if(checkpoint_finish != null)
			{
				checkpoint_finish.SetActive(false);
			}
		}	
	}	
}
