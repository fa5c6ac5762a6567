/*
 * Lazily loads the character cut data file once: the "prefab" array fills an idx-to-path map, and
 * each "trasform_N" array fills a map keyed by transform type and idx. Lookups return an empty
 * string or null when nothing matches. Destructor or any assignment to instance clears the
 * singleton, so the next access loads the file again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Visual Data Managerement Classes
/// </summary>
public class UICharacterCutPrefabName
{
    /// <summary>
    /// Map key; stays -1 unless the file sets idx.
    /// </summary>
    public int      idx     = -1;
    public string   path    = string.Empty;
}

public class UICharacterCutTransform
{
    /// <summary>
    /// Values 1 to 6 match the file keys "trasform_1" to "trasform_6"; NONE and MAX are never
    /// parsed.
    /// </summary>
    public enum TYPE
    {
        NONE = 0,
        MISSION_SHORTCUT,
        QUEST,
        QUEST_COMBACK,
        FULL_POPUP,
        PUZZLE,
        DESCENT,
        MAX,
    }

    public TYPE     type = TYPE.NONE;
    public int      idx  = -1;
    /// <summary>
    /// Local offsets used by UICharacterCutMain; the defaults are the identity placement.
    /// </summary>
    public Vector3  postion     = Vector3.zero;
    public Vector3  roatation   = Vector3.zero;
    public Vector3  scale       = Vector3.one;

    public class TypeComparer : IEqualityComparer<TYPE>
    {
        public bool Equals(TYPE lhs, TYPE rhs) { return lhs == rhs; }
        /// <summary>
        /// Hash is the enum's integer value, and equality compares values.
        /// </summary>
        public int GetHashCode(TYPE obj) { return (int)obj; }
    }
}

/// <summary>
/// Visual Data Manager
/// </summary>
public class UICharacterCutDataManager : IDataManager {
    #region attributes
    private Dictionary<int, UICharacterCutPrefabName>     m_prefabNames = new Dictionary<int, UICharacterCutPrefabName>();
    private MultiKeyDictionary<UICharacterCutTransform.TYPE, int, UICharacterCutTransform>    m_transforms = new MultiKeyDictionary<UICharacterCutTransform.TYPE, int, UICharacterCutTransform>( new UICharacterCutTransform.TypeComparer() );
    #endregion
    #region singleton
    private static UICharacterCutDataManager instance_ = null;
    public static UICharacterCutDataManager instance
    {
        get
        {
            // First access builds the instance, loads the file, then registers it with
            // DataManagerHelper.
            if (instance_ == null)
            {
                instance_ = new UICharacterCutDataManager();
                instance_.Load();
                DataManagerHelper.Instance.Add(instance_);
            }
            return instance_;
        }
        // Ignores the assigned value and only clears the instance.
        set { instance_ = null; }
    }

    #endregion

	#region Abstract functions
	public void Destructor()
	{
		instance_ = null;
	}
	#endregion

    #region interface member functions
    /// <summary>
    /// Returns string.Empty for an unknown idx.
    /// </summary>
    public string GetPrefabName(int _idx)
    {
        if(m_prefabNames.ContainsKey(_idx))
        {
            return m_prefabNames[_idx].path;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns null for an unknown pair; UICharacterCutMain then uses the identity placement.
    /// </summary>
    public UICharacterCutTransform GetTransform(UICharacterCutTransform.TYPE _type, int _idx)
    {
        if(m_transforms.ContainsKey(_type, _idx))
        {
            return m_transforms[_type][_idx];
        }

        return null;
    }
    #endregion

    #region member functions
    private void Load()
    {
        m_prefabNames.Clear();
        m_transforms.Clear();

        // If the asset does not load, both maps stay empty.
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/characterCut.txt");
        if (null != textAsset)
        {
            LitJson.JsonReader r = new LitJson.JsonReader(textAsset.text);
            if (null != r )
            {
                while (r.Read())
                {
                    if (JsonUtil.IsPropertyToken(r))
                    {
                        if(JsonUtil.IsPropertyName(r, "prefab"))
                        {
                            ParsePrefabName(r);
                        }
                        else
                        {
                            // Each property other than "prefab" is matched against
                            // "trasform_1".."trasform_6"; "trasform_4", for example, parses as
                            // FULL_POPUP.
                            for(int itr = (int)UICharacterCutTransform.TYPE.MISSION_SHORTCUT; itr < (int)UICharacterCutTransform.TYPE.MAX; ++itr)
                            {
                                if(JsonUtil.IsPropertyName(r, ("trasform_"+itr)))
                                {
                                    ParseTransform(r, (UICharacterCutTransform.TYPE)itr);
                                }
                            }
                        }
                    }
                }
            }
            r.Close();
        }
    }

    /// <summary>
    /// Reads up to the end of the array: an object start creates an entry and the matching object
    /// end adds it keyed by idx. Dictionary.Add throws on a duplicate idx.
    /// </summary>
    private void ParsePrefabName(LitJson.JsonReader _reader)
    {
        UICharacterCutPrefabName newVisual = null;
        while(_reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(_reader))
                break;

            if (JsonUtil.IsObjectEndToken(_reader))
            {
                m_prefabNames.Add(newVisual.idx, newVisual);
                newVisual = null;
            }
            else if (JsonUtil.IsObjectStartToken(_reader))
            {
                newVisual = new UICharacterCutPrefabName();
            }
            else if (JsonUtil.IsPropertyToken(_reader))
            {
                if (JsonUtil.IsPropertyName(_reader, "idx"))
                {
                    newVisual.idx = JsonUtil.GetValueInt(_reader);
                }
                else if (JsonUtil.IsPropertyName(_reader, "prefab"))
                {
                    newVisual.path = JsonUtil.GetValue(_reader);
                }
            }
        }
    }

    /// <summary>
    /// Same object pattern as ParsePrefabName, tagging each entry with _type. "pos", "rot" and
    /// "scale" are comma-separated triples, so "1.5,0,-2" gives (1.5, 0, -2); any other count keeps
    /// the default. Invariant culture reads "1.5" the same on every device locale.
    /// </summary>
    private void ParseTransform(LitJson.JsonReader _reader, UICharacterCutTransform.TYPE _type)
    {
        UICharacterCutTransform newTransform = null;
        while(_reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(_reader))
                break;
            
            if (JsonUtil.IsObjectEndToken(_reader))
            {
                m_transforms.Add(_type, newTransform.idx, newTransform);
                newTransform = null;
            }
            else if (JsonUtil.IsObjectStartToken(_reader))
            {
                newTransform = new UICharacterCutTransform();
                newTransform.type = _type;
            }
            else if (JsonUtil.IsPropertyToken(_reader))
            {
                if (JsonUtil.IsPropertyName(_reader, "idx"))
                {
                    newTransform.idx = JsonUtil.GetValueInt(_reader);
                }
                else if (JsonUtil.IsPropertyName(_reader, "pos"))
                {
                    string[] elements = JsonUtil.GetValue(_reader).Split(',');
                    if(null != elements && 3 == elements.Length)
                    {
                        newTransform.postion.x = float.Parse(elements[0], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.postion.y = float.Parse(elements[1], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.postion.z = float.Parse(elements[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (JsonUtil.IsPropertyName(_reader, "rot"))
                {
                    string[] elements = JsonUtil.GetValue(_reader).Split(',');
                    if(null != elements && 3 == elements.Length)
                    {
                        newTransform.roatation.x = float.Parse(elements[0], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.roatation.y = float.Parse(elements[1], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.roatation.z = float.Parse(elements[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (JsonUtil.IsPropertyName(_reader, "scale"))
                {
                    string[] elements = JsonUtil.GetValue(_reader).Split(',');
                    if(null != elements && 3 == elements.Length)
                    {
                        newTransform.scale.x = float.Parse(elements[0], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.scale.y = float.Parse(elements[1], System.Globalization.CultureInfo.InvariantCulture);
                        newTransform.scale.z = float.Parse(elements[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
    #endregion
}
