/*
 * Reads asset-bundle paths and their version numbers from a TextAsset into loaddatas, pairing
 * Info/ABPath with Info/ABVer by position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace nsXML
{
	public class XMLIO_AssetBundleVersion{
		public Dictionary<string,int> loaddatas = new Dictionary<string,int>();
		
		public void ReadXML( TextAsset textAsset ){
			XmlAssetLoader xmlAssetLoader = new XmlAssetLoader( textAsset );
			Dictionary<string,string> dictionary 
				= xmlAssetLoader.GetDictionary(
					"AssetBundleVersion/Info/ABPath",
					"AssetBundleVersion/Info/ABVer"
				);
			
			foreach( KeyValuePair<string,string> kvp in dictionary ){
				int iValue = 0;
				// Non-integer versions are logged and skipped; a path already in loaddatas makes
				// Add throw.
				if( int.TryParse( kvp.Value, out iValue ) == false ){
					Debug.LogError( "Err : nsXML.XMLIO_AssetBundleVersion.Load() / Key :" 
					               + kvp.Key + "/ value:" + iValue );
					continue;
				}
				
				loaddatas.Add( kvp.Key, iValue );		
			}
		}
	}
}
