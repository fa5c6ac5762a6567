/*
 * Holds one loaded asset bundle with its version, path and per-asset records, and offers static
 * helpers that fingerprint files on disk. Assets are read through LoadAsset only while a bundle is
 * attached by SetAssetBundle. After Unload, IsExist and LoadAsset report nothing until a bundle is
 * set again. GetMD5 hashes a whole file, while GetSimpleMD5 hashes only the leading chunk read by
 * ReadFile. Both turn I/O failures into an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

//---------------------------------------------------------------------------

public class AssetFileInfo
{
	public string		name;
	public string		hash;
	public string		meta_hash;
	public UnityEngine.Object		obj;
}

//---------------------------------------------------------------------------

public class AssetBundleInfo
{
	public int					version;
	public string				path;
	public AssetBundle			assetBundle;

	/// <summary>
	/// Keyed by asset name; GetAssetFileInfo returns null for a name that is not present rather
	/// than throwing.
	/// </summary>
	public Dictionary<string, AssetFileInfo>		assetList	= new Dictionary<string, AssetFileInfo>();

	//---------------------------------------------------------------------------

	public AssetFileInfo GetAssetFileInfo(string name)
	{
		AssetFileInfo fileInfo = null;
		assetList.TryGetValue (name, out fileInfo);
		return fileInfo;
	}

	//---------------------------------------------------------------------------

	public bool IsExist(string name)
	{
		// With no bundle attached, such as after Unload, every name reports as absent.
		if (this.assetBundle == null)
			return false;

		return assetBundle.Contains (name);
	}

	public T LoadAsset<T>(string path) where T:UnityEngine.Object
	{
		if (this.assetBundle == null) {
			return null;
		}

		try
		{
			// The as cast yields null when the loaded object is not a T, and any exception is
			// logged with path and stack and also ends as null.
			return assetBundle.Load(path, typeof(T)) as T;
		}
		catch(System.Exception e)
		{
			CyraVan.DebugLog(string.Format("Exception in AssetBundleInfo.LoadAsset() : {0}, path : {1}, stack : {2}", e.Message, path, e.StackTrace));
			return default(T);
		}
	}
		
	public void SetAssetBundle(AssetBundle assetBundle){
		this.assetBundle = assetBundle;
	}

	public void Unload() {
		if ( null != assetBundle) {
			// Passing false releases the bundle itself but leaves objects already loaded from it
			// alive, so references handed out by LoadAsset stay usable.
			assetBundle.Unload (false);
		}
		assetBundle = null;
	}

	//---------------------------------------------------------------------------

	public bool IsStatic()
	{
		// Any path containing scene_ counts as dynamic, e.g. scene_town.unity3d, and all other
		// paths are static.
		if (path.Contains ("scene_")) {
			return false;
		}
		return true;
	}

	public bool IsDynamic()
	{
		return !IsStatic ();
	}
	//---------------------------------------------------------------------------

	public static string GetMD5(string path)
	{
		StringBuilder stringBuilder = new StringBuilder ();

		try
		{
			FileStream file = File.OpenRead(path);


			using(var md5 = new MD5CryptoServiceProvider()){
				var result = md5.ComputeHash(file);
				for (var iLoop = 0; iLoop < result.Length; iLoop++)
				{
					// Each of the 16 digest bytes becomes two uppercase hex digits, giving a
					// 32-character string.
					stringBuilder.Append(result[iLoop].ToString("X2"));
				}
			}

			file.Close();
		}
		catch(Exception){
		}

		// On a missing or unreadable file the builder is still empty, so callers get an empty
		// string rather than an exception.
		return stringBuilder.ToString ();
	}

	/// <summary>
	/// Hashes only the first chunk_size bytes, 524288 by default: a 2,000,000-byte file is
	/// fingerprinted by its first 524288 bytes, and a 1000-byte file by all 1000. Files sharing
	/// that prefix get the same value.
	/// </summary>
	public static string GetSimpleMD5(string path, int chunk_size = 524288)  
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();  
          
        try  
        {  
            byte[] data = ReadFile(path, chunk_size);  
            if(data == null)  
                return string.Empty;  
              
            using(var md5 = new MD5CryptoServiceProvider())  
            {  
                var result = md5.ComputeHash(data, 0, data.Length);  
                for (var iLoop = 0; iLoop < result.Length; iLoop++)  
                {  
                    stringBuilder.Append(result[iLoop].ToString("X2"));  
                }  
            }  
            data = null;  
        }  
        catch(Exception)  
        {  
        }  
  
        return stringBuilder.ToString ();  
    }


	public static long GetFileSize(string path)
	{
		try{
			using (FileStream file = File.OpenRead (path)) {
				return file.Length;
			}
		}
		catch(Exception){
			return 0;
		}
	}

	private static byte[] ReadFile(string path, int size)  
    {  
        try  
        {  
            using (FileStream file = File.OpenRead(path))  
            {  
                int data_size = size;  
                // Reads the smaller of size and the file length, so the cast cannot overflow
                // because the length is already below an int value.
                if(file.Length < size)  
                {  
                    data_size = (int)file.Length;  
                }  
  
                byte[] data = new byte[data_size];  
                  
                int offset = 0;  
                do  
                {  
                    // Read may return fewer bytes than asked for, so the loop repeats until the
                    // buffer is full.
                    offset += file.Read(data, offset, data_size - offset);  
                }while(offset < data_size);  
                  
                return data;  
            }  
        }  
        catch(Exception)  
        {  
        }  
          
        // Reached only when opening or reading throws; GetSimpleMD5 turns this null into an empty
        // string.
        return null;  
    }


}
