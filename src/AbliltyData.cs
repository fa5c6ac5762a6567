/*
 * Plain data holder for one ability entry: ids and category, a mode, display strings, per-slot
 * attribute type and value lists, and the list of characters it applies to.
 */
using System.Collections.Generic;
using RTNetworkCharacter.CharacterData.ProfileData;
using UnityEngine;

/// <summary>
/// 固有ステータス
/// </summary>
public class AbliltyData
{
    public int id;
    public int category;
    public int maintype;
    public int subtype;
    public E_ABLILTY_MODE gmaemode;

    public string strtitle = string.Empty;
    public string strdec = string.Empty;
    public string headChar = string.Empty;
    public string tailChar = string.Empty;

    /// <summary>
    /// The array has three slots, but each slot holds null until a List&lt;int&gt; is assigned to
    /// it; only the outer array is created here.
    /// </summary>
    public List<int>[] type = new List<int>[3]; // 属性の種別タイプ

    public List<int>[] value = new List<int>[3]; //0-1の値指定

    public List<int> characterList = new List<int>(); //適応キャラリスト
}
