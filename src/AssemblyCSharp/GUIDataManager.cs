/*
 * Loads GUI rectangles keyed by name from five XML text resources into static dictionaries and
 * answers lookups as Unity Rects. LoadGUIDataFromXML must run before GetSrGuiItemRect, because the
 * lookup reads all five dictionaries. LoadGUIXML does the parsing for each resource. Lookups
 * search the two export tables before the three base tables, so a name defined in both resolves to
 * the export entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;


namespace AssemblyCSharp
{
	public static class GUIDataManager {    
		public static Dictionary<string, GUIBounds> srGUI;
		public static Dictionary<string, GUIBounds> srGUI2;
		public static Dictionary<string, GUIBounds> srGUI3;  		
		public static Dictionary<string, GUIBounds> srGUIa;  		
		public static Dictionary<string, GUIBounds> srGUIb;  		 		
	 	public static void LoadGUIDataFromXML()
		{        
			if(srGUI != null)
			{
				// Clear empties the dictionary object itself, so any caller still holding the old
				// reference also sees it empty.
				srGUI.Clear();
				srGUI = null;
			}
			if(srGUI2 != null)
			{
				srGUI2.Clear();
				srGUI2 = null;
			}
			if(srGUI3 != null)
			{
				srGUI3.Clear();
				srGUI3 = null;
			}
			if(srGUIa != null)
			{
				srGUIa.Clear();
				srGUIa = null;
			}
			if(srGUIb != null)
			{
				srGUIb.Clear();
				srGUIb = null;
			}
			
			srGUI = LoadGUIXML("sr_gui_data");
			srGUI2 = LoadGUIXML("sr_gui2_data");
			srGUI3 = LoadGUIXML("sr_gui3_data");
			srGUIa= LoadGUIXML("sr_gui_export_a");
			srGUIb = LoadGUIXML("sr_gui_export_b");      
         }                                                  

		public static Rect GetSrGuiItemRect(string name)
		{
			GUIBounds bounds = new GUIBounds();
			// The search order is a, b, gui, gui2, then gui3. A name absent from all five yields a
			// Rect built from a freshly constructed GUIBounds.
			if(srGUIa.ContainsKey(name))
				bounds = srGUIa[name];
			else if(srGUIb.ContainsKey(name))
				bounds = srGUIb[name];
            else if(srGUI.ContainsKey(name))
				bounds = srGUI[name];  
			else if(srGUI2.ContainsKey(name))
                bounds = srGUI2[name];
			else if(srGUI3.ContainsKey(name))
                bounds = srGUI3[name];

			return new Rect(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
		}         

		private static Dictionary<string, GUIBounds> LoadGUIXML(string xmlName)
		{
			Dictionary<string, GUIBounds> retDic = new Dictionary<string, GUIBounds>();			
			TextAsset asset = (TextAsset)Resources.Load("raw/" + xmlName, typeof(TextAsset));
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(asset.text);
			// Skips top-level nodes such as the XML declaration until it reaches the GUIData
			// element; if there is none, an empty dictionary is returned.
			var root = xmlDoc.FirstChild;
			while(root != null && root.Name!= "GUIData")
			{
				root = root.NextSibling;    
			}
			
			if(root != null)
			{
				var framedata = root.FirstChild;
				while(framedata != null)
				{
					string name = framedata.Attributes["name"].InnerText;
					int left, top, width;
					int height = 0; 
					// A failed parse leaves the out value at 0, so a malformed number gives a zero
					// coordinate rather than an error.
					Int32.TryParse(framedata.Attributes["left"].InnerText, out left);
					Int32.TryParse(framedata.Attributes["top"].InnerText, out top);
					Int32.TryParse(framedata.Attributes["width"].InnerText, out width);
					Int32.TryParse(framedata.Attributes["height"].InnerText, out height);
					try{
						// A duplicate name makes Add throw; the catch logs the file and name, and
						// the first entry stays.
						retDic.Add(name, new GUIBounds(){Left=left, Top=top, Width=width, Height=height});
					}catch(Exception e){
					
					Debug.Log(e.Message);
					Debug.Log("file: '" + xmlName + ".xml' layerName: " + name);
					}
					framedata = framedata.NextSibling;
				}
			
			}
			return retDic;
		}  
  
	}
	
}
