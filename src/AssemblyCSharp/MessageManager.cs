/*
 * Keeps a static key-to-text table loaded from the Messages XML resource and returns texts by key,
 * loading the table on first use if it is still empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

namespace AssemblyCSharp
{
    public static class MessageManager
    {
        private static Dictionary<string, string> mMessageList = new Dictionary<string, string>();

        public static void LoadMessages ()
        {
			TextAsset asset = (TextAsset)Resources.Load("raw/Messages", typeof(TextAsset));
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(asset.text);
			var root = xmlDoc.FirstChild;
			while(root != null && root.Name!= "Messages")
			{
				root = root.NextSibling;    
			}
			
			if(root != null)
			{
				var node = root.FirstChild;
                while (node != null)
				{
					// A node without a key attribute, or with a key already present, is logged and
					// skipped, so reloading keeps the earlier texts.
					try{
						string key = node.Attributes["key"].InnerText;
						string value = node.InnerText;
                    	mMessageList.Add(key, value);
					}catch(Exception e){
						
						Debug.Log(e.Message);
					}
                	node = node.NextSibling;    
				}
			}			
  
        }

        public static string GetMessage(string key)
        {
            if (mMessageList.Count == 0)
            {
                LoadMessages();
            }

            if (mMessageList.ContainsKey(key))
            {
                return mMessageList[key];
            }
            else
            {
                // An unknown key comes back bracketed, e.g. "[title]", so it shows up on screen
                // instead of failing.
                return "[" + key + "]";
            }
        }
    }
}
