/*
 * Holds the player's settings, purchases and per-level progress, and persists them to a binary
 * file under Application.persistentDataPath. The constructor loads the normal and reverse level
 * lists from the GamePlay XML. LoadGameData then overlays the saved values, and SaveGameData
 * writes them back in the same field order. CurrentLevelData and CurrentLevelDataList choose
 * between the two lists by IsReverseTrackSelected and SelectedLevelNr. LoadGameData also loads the
 * message and GUI tables, so GUI lookups depend on it having run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using AssemblyCSharp;

public class GameData
{
	public float SoundFxValue = 70;
	public float MusicValue = 80;	
	public bool bHqTerrain = true;
	public bool bUseTiltSteering;
	public float TiltSensitivity = 50;	
	public bool bChallengeMode = true;
	public bool bPlants;
	public bool bShowNewOptionsMessage;

	public CAMERA_MODE CurrentPlayCameraMode = CAMERA_MODE.TOP_BACK;  	
	
	public bool bUnlimitedFuel;

    /// <summary>
    /// Only this list's progress is saved; reverse levels always start from their XML values.
    /// </summary>
    public List<LevelData> MapsLevelData;
    public List<LevelData> MapsReverseLevelData;   
    public int SelectedLevelNr;
    public int CurrentLapNr;       
    public bool IsReverseTrackSelected;
        
	public int PlayerCoins;
	public long PlayerComplettedLevelTime;
	public long PlayerCurLevelBestTime;
    public int PlayerCollectedCoinInGame;
    public int PlayerLevelBonusCoinCount;  
    public int PlayerLostCargoCount;
	public bool IsPlayerPayedAtOnce;
	
	public long PlayerBoughtCoins;
	public bool IsCydiaOS;
	public long PlayerRewardCoins;  
	
	public int PlayerBoughtTractorNum;  
	public bool IsAllMapUnlocked;  
	public short[] PlayerBuyedSmarts = new short[3]; 
	
	/// <summary>
	/// Throws if SelectedLevelNr is outside the selected list.
	/// </summary>
	public  LevelData CurrentLevelData 
	{ 
		get {
			return IsReverseTrackSelected ? MapsReverseLevelData[SelectedLevelNr] : MapsLevelData[SelectedLevelNr]; 
		}
		set{ 
			if(IsReverseTrackSelected)
			{
				MapsReverseLevelData[SelectedLevelNr] = value; 
			}
			else
			{				
				MapsLevelData[SelectedLevelNr] = value; 
			}
		}
	}
	
	public List<LevelData> CurrentLevelDataList
	{
		get {	
			return IsReverseTrackSelected ? MapsReverseLevelData : MapsLevelData; 
		}
		set {
			if(IsReverseTrackSelected)
			{
				MapsReverseLevelData = value;  
			}
			else
			{				
				MapsLevelData = value; 
			}
		}
	}

    public GameData()
    {
        MapsLevelData = LevelData.LoadLevelDataFromXML(false);
        MapsReverseLevelData = LevelData.LoadLevelDataFromXML(true);               
        IsCydiaOS = CheckIsCydiaOS();
    }

    public void UnlockNextLevel()
    {
        // Only normal-track progress unlocks. The entry after SelectedLevelNr is marked unlocked,
        // so the last level has none to unlock.
        if ((SelectedLevelNr < CurrentLevelDataList.Count-1) && !IsReverseTrackSelected)
        {
            CurrentLevelDataList[SelectedLevelNr + 1].IsLocked = false;
            SaveGameData();
        }
    }
    
	/// <summary>
	/// Changes data in memory only: it neither saves nor sets IsAllMapUnlocked.
	/// </summary>
	public void UnlockAllMaps()
    {
		foreach(var data in MapsLevelData)
		{
			if(data.IsLocked)
				data.IsLocked = false;
		}
		foreach(var data in MapsReverseLevelData)
		{
			if(data.IsLocked)
				data.IsLocked = false;
		}
    }

    /// <summary>
    /// Both of these properties read index 7, so the normal list needs at least eight levels.
    /// </summary>
    public int NormalMapsLastLevelStarCount
    {
        get { return MapsLevelData[7].LevelComplettedStars; }
    }

    public bool IsNormalMapsLastLevelUnlocked
    {
        get { return !MapsLevelData[7].IsLocked; }
    }

	/// <summary>
	/// Only reports whether a fixed application path exists on the device.
	/// </summary>
	public bool CheckIsCydiaOS()
	{
		return File.Exists("/Applications/Cydia.app");
	}
  
    public void SaveGameData()
    {
        // Save and load must both use this same path.
        string filepath = Application.persistentDataPath + "/DestructionRace11.dat";
        FileInfo fi = new FileInfo(filepath);

        try
        {
            // The old file is deleted before writing; any exception is only logged, not rethrown.
            if (fi.Exists)
                fi.Delete();

            using (BinaryWriter bw = new BinaryWriter(fi.OpenWrite()))
            {            
                // A header string, length-prefixed by BinaryWriter; LoadGameData reads it to stay
                // aligned.
                bw.Write("SR10");
                bw.Write(SoundFxValue);
                bw.Write(MusicValue);
                bw.Write(TiltSensitivity);
                bw.Write(bUseTiltSteering);

				bw.Write(PlayerCoins);
				bw.Write(PlayerBoughtTractorNum);
				bw.Write(PlayerBoughtCoins);
				bw.Write(IsPlayerPayedAtOnce);
				bw.Write(PlayerRewardCoins);
				bw.Write(IsAllMapUnlocked);

				bw.Write(bPlants);
				bw.Write(bChallengeMode);
                bw.Write(bUnlimitedFuel);

                // The count lets LoadGameData read back a different number of level records than
                // the XML currently defines.
                bw.Write(MapsLevelData.Count);
                foreach (LevelData data in MapsLevelData)
                    data.WriteDataToFile(bw);

                bw.Flush();
                bw.Close();
            }
            Debug.Log("Data Saved\n");
        }
        catch (Exception e)
        {
            Debug.Log("Save Error: " + e.Message);
        }
    }

    public void LoadGameData()
    {
        string filepath = Application.persistentDataPath + "/DestructionRace11.dat";
        FileInfo fi = new FileInfo(filepath);
        try
        {
            if (fi.Exists)
            {
                using (BinaryReader br = new BinaryReader(fi.OpenRead()))
                {
                    // Read to move past the header; every read after it must mirror SaveGameData's
                    // write order.
                    string magic = br.ReadString();
                    
                    SoundFxValue = br.ReadSingle();
                    MusicValue = br.ReadSingle();                    
                    TiltSensitivity = br.ReadSingle();
                    bUseTiltSteering = br.ReadBoolean();
					// Not stored in the file, so it is reset on each successful load.
					bShowNewOptionsMessage = false;

					PlayerCoins = br.ReadInt32();
                    PlayerBoughtTractorNum = br.ReadInt32();
					PlayerBoughtCoins = br.ReadInt64();
					IsPlayerPayedAtOnce = br.ReadBoolean();
					PlayerRewardCoins = br.ReadInt64();
					IsAllMapUnlocked = br.ReadBoolean();

                    bPlants = br.ReadBoolean();
		    		bChallengeMode = br.ReadBoolean();
		    		bUnlimitedFuel = br.ReadBoolean();

                    int len = br.ReadInt32();
                    for (int i = 0; i < len; i++)
                    {
                        // Saved records beyond the XML-defined levels become new LevelData entries
                        // with default names and settings.
                        if (i < MapsLevelData.Count)
                            MapsLevelData[i].LoadDataFromFile(br);
                        else
                        {
                            LevelData data = new LevelData();
                            data.LoadDataFromFile(br);
                            MapsLevelData.Add(data);
                        }
                    }
                    br.Close();
                }
                Debug.Log("Data Loaded\n");
            }
            else
                SaveGameData();
        }
        catch (Exception e)
        {
            Debug.Log("Load Error: " + e.Message);
        }

		// Runs whether loading succeeded, failed or found no file.
		MessageManager.LoadMessages();
		GUIDataManager.LoadGUIDataFromXML();
    }
}
