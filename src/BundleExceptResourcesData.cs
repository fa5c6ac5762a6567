/*
 * Loads a list of names from a JSON array in BundleExceptResources.txt, one folder above
 * Application.dataPath, and caches it in a static field after the first successful read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using LitJson;


public class BundleExceptResourcesData
{
    private static readonly string FILE_NAME = "/../BundleExceptResources.txt";

    private static List<string> exceptFileList;

    /// <summary>
    /// 체크 리스트 파일을 불러옴
    /// </summary>
    /// <returns></returns>
    public static List<string> GetList()
    {
        // Parses only once. When the file is unreadable or empty, null is returned and the cache
        // stays null, so the next call tries to read it again.
        if(exceptFileList == null)
        {
            string text = LoadFile();

            if (text.IsNullOrEmpty())
                return null;

            exceptFileList = JsonMapper.ToObject<List<string>>(text);
        }

        return exceptFileList;
    }


    /// <summary>
    /// 파일을 읽어들임
    /// </summary>
    /// <returns></returns>
    static string LoadFile()
    {
        string filePath = Application.dataPath + FILE_NAME;
        string text = null;
        FileInfo ef = new FileInfo(filePath);

        if (ef == null)
            return string.Empty;

        // Read errors are logged and turned into an empty string.
        try
        {
            StreamReader reader = ef.OpenText();
            text = reader.ReadToEnd();
            reader.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return string.Empty;
        }

        return text;
    }
}
