/*
 * Loads two lookup tables from one XML path or URL: resource file names mapped to asset bundle
 * paths, and to default file paths.
 */
using System.Collections.Generic;
namespace nsXML
{
public class XMLIO_ResourceLinker{
    public Dictionary<string, string> assetBundleResource = new  Dictionary<string, string>();
    public Dictionary<string, string> defaultResource_ = new  Dictionary<string, string>();

    public XMLIO_ResourceLinker(){}
    
	
	public void ReadXML(string pathOrURL)
	{
		XmlAssetLoader loader = new XmlAssetLoader(pathOrURL);
		            
		// Each assignment replaces the field's previous dictionary instead of merging into it.
		this.assetBundleResource = loader.GetDictionary("ResourceLinker/AssetBundleResource/Info/ResourceFileName", "ResourceLinker/AssetBundleResource/Info/AssetBundlePath");
		this.defaultResource_ 	= loader.GetDictionary("ResourceLinker/DefaultResource/Info/ResourceFileName", "ResourceLinker/DefaultResource/Info/FilePath");
    }
	
}
}
