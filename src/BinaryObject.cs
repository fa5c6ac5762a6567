/*
 * Writes objects to files and reads them back from byte arrays with BinaryFormatter, and loads a
 * table from a serialized asset or, failing that, by the table's own loading. LoadBinaryData
 * passes an asset's bytes to TryDeserialize and falls back to a new T with LoadAssetTable.
 * Serialize and TryDeserialize catch and log their errors rather than throwing them.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BinaryObject
{
	public static void Serialize(string path, object obj)
	{
		try
		{
			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				using (MemoryStream memory = new MemoryStream())
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					// The whole object is formatted into memory first and then copied to the file
					// in a single write.
					binaryFormatter.Serialize(memory, obj);
					memory.WriteTo(fs);
				}
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(e.ToString());
			CyraVan.DebugLog("ObjectToBinaryFormatter.cs Serialize error: " + e.ToString()); 
		}
	}

	public static bool TryDeserialize<T>(out T obj, byte[] buffer) where T : class
	{
		try
		{
			using (MemoryStream memory = new MemoryStream(buffer))
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				// If the stored object is not a T, the cast throws and the catch returns false
				// with obj set to null.
				obj = (T)binaryFormatter.Deserialize(memory);

				return true;
			}
		}
		catch(Exception e)
		{
			obj = null;
			UnityEngine.Debug.LogError(e.ToString());
			CyraVan.DebugLog("ObjectToBinaryFormatter.cs Deserialize error: " + e.ToString()); 
		}

		return false;
	}

	/// <summary>
	/// Binary Data파일과 Binary Data Class클래스로 Table를 load한다
	/// </summary>
	/// <param name="table">Table를 로드할 변수 IObjectToBinaryExport를 구현한T 타입이어야한다.</param>
	/// <param name="path">Binary data파일 Path (확장자미포함)</param>
	public static void LoadBinaryData<T>(ref T table, string path) where T : class, IObjectToBinaryExport, new()
	{
		UnityEngine.TextAsset	data	= AssetBundleLoader.Load<UnityEngine.TextAsset>(path);
		bool					isFail	= true;

		// isFail stays true when the flag is off or the asset is missing, so both cases reach the
		// fallback below.
		if (CommonData.UseBinaryObject && null != data)
		{
			isFail = !TryDeserialize<T>(out table, data.bytes);

			if(false == isFail)
			    UnityEngine.Debug.Log("Binary data load complete! " + path);
		}

		if (true == isFail)
		{
			table = new T();
			table.LoadAssetTable();
		}
	}
}
