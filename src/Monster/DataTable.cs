using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
	/// <summary>
	/// A table read from a text file that ships with the program (text/data/*.txt, found through
	/// AssetBundleLoader, which falls back to Resources). A subclass names its file and parses the
	/// text.
	/// </summary>
	public abstract class DataTable
	{
		/// <summary>When a loaded table may be dropped to free its memory.</summary>
		public enum DESTROY_TYPE
		{
			/// <summary>Kept for the life of the program.</summary>
			NEVER = 0,
			/// <summary>Dropped when the scene changes; read again on the next use.</summary>
			CHANGE_SCENE = 1,
		}

		protected virtual DESTROY_TYPE destroyType
		{
			get { return DESTROY_TYPE.NEVER; }
		}

		/// <summary>Path of the table file, e.g. "text/data/GuildOccupyRankReward.txt".</summary>
		protected abstract string mDataFileName { get; }

		/// <summary>Fills the table from the file's text; false when the text holds no usable data.</summary>
		protected abstract bool ParseData(string data);

		/// <summary>Every table read so far, for DestroyAll.</summary>
		private static readonly List<DataTable> s_loaded = new List<DataTable>();

		/// <summary>Releases the table's data.</summary>
		protected virtual void Destroy()
		{
		}

		/// <summary>Releases every table read so far; each is read again on its next use.</summary>
		public static void DestroyAll()
		{
			DataTable[] tables = s_loaded.ToArray();
			s_loaded.Clear();
			for (int i = 0; i < tables.Length; i++)
			{
				tables[i].Destroy();
			}
		}

		/// <summary>Reads the file and parses it; false (with an error logged) when it is missing or bad.</summary>
		protected bool Load()
		{
			if (!s_loaded.Contains(this))
			{
				s_loaded.Add(this);
			}
			TextAsset asset = AssetBundleLoader.Load<TextAsset>(mDataFileName);
			if (asset == null || string.IsNullOrEmpty(asset.text))
			{
				Debug.LogError("DataTable: no data file " + mDataFileName);
				return false;
			}
			return ParseData(asset.text);
		}
	}
}
