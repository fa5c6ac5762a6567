/*
 * Loads an XML document from a path or URL, or from a TextAsset's bytes, and answers XPath queries
 * against it. Load errors are only logged and leave an empty document, so queries then return null
 * or empty results instead of throwing.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Xml;
using System.IO;

public class XmlAssetLoader{
	/// <summary>
	/// Only this constructor leaves xmlDoc null, which every query checks.
	/// </summary>
	protected XmlAssetLoader(){}
		
	public XmlAssetLoader(string url){
		xmlDoc = new XmlDocument();

		try{
			using( XmlReader reader = XmlReader.Create( url ) ){
				xmlDoc.Load(reader);
			}
		}
		catch( System.Exception e ){
			Debug.Log( "Err XmlLoader.LoadXml(url) " + url + " / " + e );	
		}
		finally{
			// The finally block logs "loaded" even after a failed load.
			Debug.Log( "XmlLoader.LoadXml(url) : " + url + "loaded" );
		}
	}
	
	public XmlAssetLoader(TextAsset xmlFile)
    {
        Stream s = new MemoryStream(xmlFile.bytes);
        XmlReader reader = XmlReader.Create( s );
        
		xmlDoc = new XmlDocument();

		try{
			xmlDoc.Load(reader);
		}
        catch( System.Exception e )
        {
			Debug.Log( "Err XmlLoader.LoadXml(TextAsset) " + xmlFile.name + " / " + e );	
		}
        finally
        {
			Debug.Log( "XmlLoader.LoadXml(TextAsset) : " + xmlFile.name + "loaded" );
		}
	}
	
	public int? GetAttribute_int( string xPath, string attribute ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList nodeList = xmlDoc.SelectNodes(xPath);
		
		if( nodeList == null || nodeList.Count == 0 ){
			return null;	
		}
			
		// Only the first match is read; a missing or non-integer attribute gives null, since
		// GetAttribute returns an empty string for a missing one.
		XmlElement element = nodeList[0] as XmlElement;
		
		if( element != null ){
			int parserTemp = 0;
			if( int.TryParse( element.GetAttribute(attribute), out parserTemp )){
				return parserTemp;	
			}
			else{
				return null;
			}
		}
		
		
		return null;
	}
	
	public List<string[]> GetChildInnerText( string xPath, string[] childElement ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList nodeList = xmlDoc.SelectNodes(xPath);
		List<string[]> resultList = new List<string[]>(); 
		
		// Every matched node is expected to be an element with each listed child; the result has
		// one array per match, in document order, with texts in childElement order.
		foreach( XmlElement element in nodeList ){
			string[] childText = new string[childElement.Length];
			for( int i=0; i< childElement.Length; i++ ){
				childText[i] = element[ childElement[i] ].InnerText;
			}
			
			resultList.Add( childText );
		}
		
		return resultList;
	}
	
	public Dictionary<string,string> GetDictionary( string keyXPath, string valueXPath ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList keyNodeList = xmlDoc.SelectNodes(keyXPath);
		XmlNodeList valueNodeList = xmlDoc.SelectNodes(valueXPath);
		
		// Keys and values are paired by position, so both XPaths must match the same number of
		// nodes; duplicate keys make Add throw.
		if( keyNodeList.Count == 0 || keyNodeList.Count != valueNodeList.Count ){
			return null;
		}
		
		Dictionary<string,string> resultList = new Dictionary<string, string>();
		
		for( int i = 0; i < keyNodeList.Count; i++ ){
			resultList.Add( keyNodeList[i].InnerText, valueNodeList[i].InnerText );
		}
		
		return resultList;
	}
	
	public string GetString( string xPath ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList nodeList = xmlDoc.SelectNodes(xPath);
		
		return ( nodeList.Count>0 )? nodeList[0].InnerText : null;
	}
	
	public List<string> GetList( string xPath ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList nodeList = xmlDoc.SelectNodes(xPath);
		List<string> resultList = new List<string>();
		
		foreach( XmlNode node in nodeList ){
			string value = node.InnerText;
			resultList.Add( value );
		}
		
		return resultList;
	}
	
	public List<int> GetList_Int32( string xPath ){
		if( xmlDoc == null ){
			return null;
		}
		
		XmlNodeList nodeList = xmlDoc.SelectNodes(xPath);
		List<int> resultList = new List<int>();
		
		foreach( XmlNode node in nodeList ){
			int ivalue = 0;
			// One non-integer value returns null rather than a partial list.
			if( int.TryParse( node.InnerText, out ivalue ) == false ){
				Debug.LogError( "Fail XmlLoader.GetList_Int32.TryParse() / " + node.InnerText );
				return null;
			}
			resultList.Add( ivalue );
		}
		
		return resultList;
	}
	
	private XmlDocument xmlDoc;
}
