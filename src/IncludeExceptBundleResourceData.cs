/*
 * Reads a JSON array of strings from a text file one folder above Application.dataPath and caches
 * it in a static list. GetList loads only while the cache is null. An empty or unreadable file
 * returns null and leaves the cache unset, so a later call tries again.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class IncludeExceptBundleResourceData
{
	static readonly string FILE_NAME = "/../IncludeExceptBundleResource.txt";

	static List<string> fileList;

	public static List<string> GetList()
	{
		if (fileList == null)
		{
			var text = LoadFile();

			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			fileList = LitJson.JsonMapper.ToObject<List<string>>(text);
		}

		return fileList;
	}

	static string LoadFile()
	{
		string filename = Application.dataPath + FILE_NAME;
		string text = null;

		FileInfo fileinfo = new FileInfo(filename);

		if (fileinfo == null)
		{
			return string.Empty;
		}

		try
		{
			StreamReader reader = fileinfo.OpenText();

			text = reader.ReadToEnd();

			reader.Close();
		}
		catch (System.Exception ex)
		{
			// Read errors are logged and turned into an empty string, which GetList treats as no
			// list.
			Debug.LogError(ex);
			return string.Empty;
		}
	
		return text;
	}
}
