/*
 * Holds one level's settings from the GamePlay XML resource along with the player's progress on
 * it, and parses that resource. LoadLevelDataFromXML builds one LevelData per Scene node for
 * either the normal or the reverse list, and LoadGamePlayPrices reads the price block of the same
 * file. Progress fields go to and from the binary save through WriteDataToFile and
 * LoadDataFromFile, which must keep the same field order. Times are counted in hundredths of a
 * second throughout, and GetTractorCargoNr hands out cargo numbers from the level's allowed set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

using System.Xml.Serialization;
using System.Xml;

namespace AssemblyCSharp
{
    public class LevelData
    {
		public string LevelName { get; set; }
        public string LevelImage { get; set; }
        public string LeaderBoardID { get; set; }
        public string ADLevelName { get; set; }
        public bool IsLocked { get; set; }
		public int UnlockPrice { get; set; }
        /// <summary>
        /// Star thresholds in hundredths of a second, indexed 0 to 2 and read by GetLevelStarTime.
        /// </summary>
        public long[] LevelTime = new long[3];
        /// <summary>
        /// Coin rewards paired by index with LevelTime; these defaults remain when the level has no
        /// SceneCoins node.
        /// </summary>
        public int[] LevelTimeCoins = new int[]{10000, 20000, 50000};
		public long BestLevelTime { get; set; }        
        public bool LevelIsFinished { get; set; }
        public short LevelComplettedStars { get; set; }
		
		//cargo and trailer data
		public bool[] CargoItems = new bool[]{true, true, true, true, true, true, true}; //0 - 6;
		public int[] TrailerData = new int[]{0, 0, 1, 1, 0, 0, 0}; //0 - 6;		
		/// <summary>
		/// Any value other than "round" makes cargos be picked at random.
		/// </summary>
		public string CargoIteration = "round";
		/// <summary>
		/// Built from CargoItems on the first GetTractorCargoNr call; later changes to CargoItems
		/// aren't picked up.
		/// </summary>
		private List<int> allowCargos;  
    	 
		public LevelData()
        {
            LevelName = string.Empty;
            LevelImage = string.Empty;
            LeaderBoardID = string.Empty;
            ADLevelName = string.Empty;            
            IsLocked = true;
            BestLevelTime = 0;                        
            LevelIsFinished = false;
            LevelComplettedStars = 0;
        }

        /// <summary>
        /// Splits a time in hundredths of a second into minutes, seconds and hundredths for
        /// formatString's {0}, {1} and {2}; for example, 12345 gives 2, 3 and 45. A negative time
        /// shows "--" in all three slots.
        /// </summary>
        public static string GetTimeString(string formatString, long time)
        {
            int s = 0, m = 0, ms = 0;
			if(time >= 0)
			{
				ms = (int)time % 100;
	            s = (int)(time / 100 % 60);
	            // Minutes wrap at 60, so times of an hour or more lose their hours.
	            m = (int)((time / 6000) % 60);                            
			}
			else
			{
				 return string.Format(formatString, "--", "--", "--");
			}
                return string.Format(formatString, m, s, ms);
        }

        public long GetLevelStarTime(int starCount)
        {
            return LevelTime[starCount];
        }

        /// <summary>
        /// Writes Int64, bool, bool, Int16 in this order, and LoadDataFromFile reads them back in
        /// the same order, so the two must change together.
        /// </summary>
        public void WriteDataToFile(BinaryWriter bw)
        {
            bw.Write(BestLevelTime);
            bw.Write(IsLocked);            
            bw.Write(LevelIsFinished);
            bw.Write(LevelComplettedStars);
        }  

        public void LoadDataFromFile(BinaryReader br)
        {
            BestLevelTime = br.ReadInt64();
            IsLocked = br.ReadBoolean();            
            LevelIsFinished = br.ReadBoolean();
            LevelComplettedStars = br.ReadInt16();
        }

		private void InitCargoList()
		{
			allowCargos = new List<int>();
			for(int i=0; i<7; i++)
			{
				if(CargoItems[i])
					allowCargos.Add(i);
			}
		}
		
		/// <summary>
		/// In round mode the first allowed cargo is returned and moved to the end, so with allowed
		/// {0, 2, 5} successive calls return 0, 2, 5, 0 and so on. In any other mode a random
		/// allowed cargo is returned, or 0 when none is allowed.
		/// </summary>
		public int GetTractorCargoNr()
		{			
			int retVal = 0;
			if(allowCargos == null)
				InitCargoList();
			if(CargoIteration == "round")
			{
				retVal = allowCargos[0];
				allowCargos.Remove(retVal);
				allowCargos.Add(retVal);
			}
			else
			{ 
				if(allowCargos.Count > 0)
					retVal = allowCargos[UnityEngine.Random.Range(0, allowCargos.Count)];
			}
			return retVal;
		}

        /// <summary>
        /// Finds the PriceData element under GamePlay and fills the ref values from its
        /// UnlockPrice, OfferGuyPrice and penaltyScore children. A value whose element is absent
        /// keeps what the caller passed in, and Int32.Parse throws on a missing or non-numeric
        /// attribute.
        /// </summary>
        public static void LoadGamePlayPrices(ref int unlockAllPrice, ref int reverseUnlocPrice,
                                              ref int tractor1Price, ref int tractor2Price,
		                                      ref int penaltyScore1, ref int penaltyScore2, ref int penaltyScore3)
        {
			TextAsset asset = (TextAsset)Resources.Load("raw/GamePlay", typeof(TextAsset));
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(asset.text);
			var root = xmlDoc.FirstChild;
			while(root != null && root.Name!= "GamePlay")
			{
				root = root.NextSibling;    
			} 
			// Requires a GamePlay element; from here on, a missing PriceData just leaves every
			// value unchanged.
			root = root.FirstChild;       
			while(root != null && root.Name != "PriceData")
			{
				root = root.NextSibling;    
			}
			
			if(root != null)
			{
				var node = root.FirstChild;
                while (node != null)
				{
                	if(node.Name == "UnlockPrice")
					{
                    	unlockAllPrice = Int32.Parse(node.Attributes["unlockAllPrice"].Value);
                    	reverseUnlocPrice = Int32.Parse(node.Attributes["revSceneUnlockPrice"].Value);
					}
					if(node.Name == "OfferGuyPrice")
					{
                    	tractor1Price = Int32.Parse(node.Attributes["tractor1"].Value);       
                    	tractor2Price = Int32.Parse(node.Attributes["tractor2"].Value);
					}
					if(node.Name == "penaltyScore")
					{				
	                    penaltyScore1 = Int32.Parse(node.Attributes["tractor1"].Value);       
	                    penaltyScore2 = Int32.Parse(node.Attributes["tractor2"].Value);           
	                    penaltyScore3 = Int32.Parse(node.Attributes["tractor3"].Value);           
					}
                	node = node.NextSibling;    
				}
			}
        }

        /// <summary>
        /// Builds one LevelData per Scene child of NormalScenes or ReverseScenes, in document
        /// order, and skips children with other names. Every attribute read here is required.
        /// CargoData, TrailerData, SceneTimes and SceneCoins children overwrite the matching
        /// defaults when present.
        /// </summary>
        public static List<LevelData> LoadLevelDataFromXML(bool IsReverseMap)
        {
			List<LevelData> retList = new List<LevelData>();
			TextAsset asset = (TextAsset)Resources.Load("raw/GamePlay", typeof(TextAsset));
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(asset.text);
			var root = xmlDoc.FirstChild;
			while(root != null && root.Name!= "GamePlay")
			{
				root = root.NextSibling;    
			} 
			root = root.FirstChild;       
			while(root != null && root.Name != (IsReverseMap ? "ReverseScenes": "NormalScenes"))
			{
				root = root.NextSibling;    
			}
			
			if(root != null)
			{
				var node = root.FirstChild;
                while (node != null)
				{
                    if(node.Name == "Scene")
					{
                        LevelData data = new LevelData();
                        data.LevelName = node.Attributes["name"].Value;
                        data.LevelImage = node.Attributes["image"].Value;
						data.CargoIteration = node.Attributes["cargoiteration"].Value;
                        data.IsLocked = bool.Parse(node.Attributes["locked"].Value);                        
						data.UnlockPrice = Int32.Parse(node.Attributes["UnlockPrice"].Value);
                        data.LeaderBoardID = node.Attributes["leaderboard_id"].Value;
                        data.ADLevelName = node.Attributes["adname"].Value;
						XmlNode gameData = node.FirstChild;
						while(gameData != null)
						{
							if(gameData.Name == "CargoData")
							{
								for(int i=0; i<7; i++)
								{
									string key = string.Format("cargo{0}", i + 1); 
				                    data.CargoItems[i] = bool.Parse(gameData.Attributes[key].Value);
								}								
							}
							if(gameData.Name == "TrailerData")
							{
								for(int i=0; i<7; i++)
								{
									string key = string.Format("trailer{0}", i + 1); 
				                    data.TrailerData[i] = Int32.Parse(gameData.Attributes[key].Value);
								}
							}
							if(gameData.Name == "SceneTimes")
							{
								for(int i=0; i<3; i++)
                        		{
                            		string key = string.Format("time{0}", i + 1);
                            		string timeString = gameData.Attributes[key].Value;
                            		// A time is written as minutes:seconds:hundredths; a value
                            		// with fewer than three parts stores 0.
                            		string[] tokens = timeString.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
                            		if (tokens.Length >= 3)
                            		{
                                		int m = Int32.Parse(tokens[0]);                            
                                		int s = Int32.Parse(tokens[1]);  
                                		int ms = Int32.Parse(tokens[2]);  

				                        // For example, "1:05:30" gives 30 + 5*100 + 1*6000 = 6530
				                        // hundredths.
				                        data.LevelTime[i] = ms + (s * 100) + (m * 100 * 60);
                            		}
                            		else
				                        data.LevelTime[i] = 0;
				                }
							}
							if(gameData.Name == "SceneCoins")
							{
                        		for (int i = 0; i < 3; i++)
				                {
                            		string key = string.Format("coin{0}", i + 1);
				                    data.LevelTimeCoins[i] = Int32.Parse(gameData.Attributes[key].Value);
                        		}
							}
						
							gameData = gameData.NextSibling;
						}
                        retList.Add(data);
                    }

                    node = node.NextSibling;    // goto next level;
                }
            }

            return retList;
        }
    }
}
