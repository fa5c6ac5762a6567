/*
 * Loads per-character training rows from a JSON text asset into lists sorted by ascending
 * enchant_lv, and answers queries on them. GetAttachDataListWithType filters rows up to an enchant
 * level and keeps the strongest value per type and id. It caches results by (character, level)
 * except in history views; there, the level is first moved to just below the next dan threshold.
 * GetDan counts the DAN_UP thresholds reached, and GetEnchantLv maps a dan back to its threshold.
 * The lazily created singleton registers with DataManagerHelper, and Destructor clears both
 * dictionaries and drops the instance.
 */
using System;
using System.Collections.Generic;
using RTNetworkStructs;
using pumpkin.dateTime;
using UnityEngine;

public class CharTrainingDataManager : IDataManager
{
    private Dictionary<int, List<CharTrainingData>>                                 m_dic = new Dictionary<int, List<CharTrainingData>>();
    /// <summary>
    /// Result cache for GetAttachDataListWithType; the KeyValuePair key matches on both the
    /// character ID and the enchant level.
    /// </summary>
    private Dictionary<KeyValuePair<int, int>, List<CharTrainingData>>              m_cacheDic = new Dictionary<KeyValuePair<int, int>, List<CharTrainingData>>();
    private readonly string DATA_PATH = "text/training/trainingData.txt";

    #region singleton instance

    private static CharTrainingDataManager _instance = null;
    public static CharTrainingDataManager Instance
    {
        get
        {                
            if (_instance == null)
            {
                _instance = new CharTrainingDataManager();
                // A missing asset only logs an error, so the singleton still exists, with an empty
                // m_dic.
                _instance.LoadData();
                DataManagerHelper.Instance.Add( _instance );
            }
            return _instance;
        }
    }

    // キャッシングを行うかどうか
    private bool IsCachingData
    {
        get
        {
            // 完全に開発者の趣味で一旦鍛錬歴はキャッシング無しで
            if (LobbySceneBase.IsCurrentScene(LobbyScene.History))
            {
                return false;
            }

            // キャラ情報の履歴表示中もキャッシングなしで
            if (CharacterInfoManage.isCreate() && CharacterInfoManage.instance.CheckViewType(CharacterInfoManage.ViewType.HISTORY))
            {
                return false;
            }
            return true;
        }
    }

    #endregion
    
    public void Destructor()
    {
        m_dic.Clear();
        m_cacheDic.Clear();
        // Clearing the cache together with the data means a recreated instance starts with no
        // stale results.
        _instance = null;
    }
    #region public method

    /// <summary>
    /// 指定キャラクターの付与データリストを取得
    /// </summary>
    /// <param name="characterID"> 取得対象キャラクターID </param>
    /// <returns> mDic[characterID] </returns>
    ///
    public List<CharTrainingData> GetDataList( int characterID )
    {
        if( m_dic.ContainsKey( characterID ) )
        {
            return m_dic[characterID];
        }
        else
        {
            return null;
        }
    }
    
    // キャラクターの件数が少ない想定なので、キャラクターごとのキャッシュを消す手法で妥協
    public void RemoveCacheData(int characterID, int enchant_lv)
    {
        // Drops exactly one (character, level) result; an absent key does nothing.
        KeyValuePair<int, int> key = new KeyValuePair<int, int>(characterID, enchant_lv);
        if (m_cacheDic.ContainsKey(key))
        {
            m_cacheDic.Remove(key);
        }
    }

    /// <summary>
    /// 指定キャラクターの鍛錬値効果を取得
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="enchant_lv"> 鍛錬値 </param>
    /// <returns> キャラ詳細で表示する付与データリスト </returns>
    public List<CharTrainingData> GetAttachDataListWithType( int characterID, int enchant_lv )
    {
        KeyValuePair<int, int> key = new KeyValuePair<int, int>(characterID, enchant_lv);

        // キャッシュがあれば使用する
        if (this.IsCachingData && m_cacheDic.ContainsKey(key))
        {
            return m_cacheDic[key];
        }

        
        if (!this.IsCachingData)
        {
            // 次の段位に上がる直前の鍛錬値を参照する
            GetIntervalEnchantLv(characterID, ref enchant_lv);
        }
        
        List<CharTrainingData> _list = new List<CharTrainingData>();
        // A level of 0 or less returns an empty list, and that list is not cached.
        if ( 0 < enchant_lv )
        {
            List<CharTrainingData> tmpData = GetDatasWithEnchantLv( characterID, enchant_lv ); // 対象キャラクターのリストから付与開始鍛錬値が鍛錬値以下のものを取得
                                                             // 種別・IDごとに上げ幅が最も大きいもののみを採用する
            tmpData.Sort((CharTrainingData d1, CharTrainingData d2) =>
            {
                // Descending order means each type/id pair is first met at its highest enchant_lv
                // row.
                return d2.enchant_lv.CompareTo(d1.enchant_lv);
            });
                        
            // 全種別ループ
            for( int i = 0, max = tmpData.Count; i < max; ++i )
            {
                CharTrainingData data = tmpData[i];
                if( data != null && data.training_type != TRAINING_TYPE.TYPE_DAN_UP) // 昇段は詳細で表示しないので除く
                {
                    CharTrainingData dataTemp = _list.Find(d => { return d.training_type == data.training_type && d.id == data.id; });
                    if(dataTemp != null)    // 既にリストにあった
                    {
                        // Only a strictly larger value replaces an entry, so on a tie the
                        // higher-level row stays. The replacement goes to the end of the list.
                        // Example: rows (lv15, value 2) and (lv5, value 3) for the same pair give
                        // value 3.
                        if(data.value > dataTemp.value)
                        {
                            _list.Remove( dataTemp );
                            _list.Add( data );
                        }
                    }
                    else    // リストになかった
                    {
                        _list.Add( data );
                    }
                }
            }
            
            // キャッシュを残す
            if (this.IsCachingData)
            {
                // The cached list is the same instance returned to the caller, so any change a
                // caller makes shows up in later cached results.
                m_cacheDic.Add(key, _list);
            }

        }
        return _list;
    }

    /// <summary>
    /// 指定キャラクターの鍛錬値に対応した段位のUI表示用文字列を取得
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="enchant_lv"> 鍛錬値 </param>
    /// <returns> UI表示用文字列 </returns>
    public static string GetDanString( int characterID, int enchant_lv )
    {
        int dan = GetDan( characterID, enchant_lv );
        // The localized format receives the dan number as argument {0}.
        string strDan = string.Format( Localization.Localize( "COMMON10" ), dan );
        return strDan;
    }

    /// <summary>
    /// 指定キャラクターの鍛錬値に対応した段位を取得(データが無い場合はスキン無しのIDで取得を試みる)
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="enchant_lv"> 鍛錬値 </param>
    /// <returns> 段位 </returns>
    public static int GetDan( int characterID, int enchant_lv )
    {
        int dan = 0;
        List<CharTrainingData> _list = Instance.GetDataList( characterID );
        if( _list == null )    // 取得できなかったとき念のため、スキン無しIDで取得試してみる
        {
            // Only this method falls back to the skinless ID; GetEnchantLv and
            // GetAttachDataListWithType look up the given ID only.
            int consumptionId = CharacterDataManager.GetCharacterIDWithoutSkin( characterID );
            _list = Instance.GetDataList( consumptionId );
        }

        if( _list != null && 0 < _list.Count )
        {
            for( int i = 0, max = _list.Count; i < max; ++i )
            {
                CharTrainingData data = _list[i];
                if( data.training_type == TRAINING_TYPE.TYPE_DAN_UP )
                {
                    // Example: with DAN_UP rows at 10 and 20, level 20 gives dan 2, level 15 gives
                    // 1 and level 9 gives 0.
                    if( enchant_lv >= data.enchant_lv )
                    {
                        ++dan;
                    }
                }
            }
        }
        return dan;
    }

    /// <summary>
    /// キャラクターの段位から、鍛錬値を逆算する
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="dan"> 調査したい段位 </param>
    /// <returns> 鍛錬値 </returns>
    public static int GetEnchantLv( int characterID, int dan )
    {
        int enchantLv = 0;
        if( dan > 0 )
        {
            int cnt = 0;
            List<CharTrainingData> _list = Instance.GetDataList( characterID );
            if( _list != null )
            {
                for( int i = 0, max = _list.Count; i < max; ++i )
                {
                    CharTrainingData data = _list[i];
                    if( data.training_type == TRAINING_TYPE.TYPE_DAN_UP )
                    {
                        // Relies on the ascending sort done in LoadData, so the nth DAN_UP row met
                        // is the nth lowest threshold. A dan beyond the row count returns 0.
                        if( ++cnt == dan )
                        {
                            enchantLv = data.enchant_lv;
                            break;
                        }
                    }
                }
            }
        }
        return enchantLv;
    }

    /// <summary>
    /// 特定のキャラ、鍛錬値のデータを取得する
    /// </summary>
    /// <param name="characterID">キャラクター</param>
    /// <param name="enchantLv">鍛錬値</param>
    public CharTrainingData GetData( int characterID, int enchantLv )
    {
        List<CharTrainingData> datas = null;
        // Returns the first row whose enchant_lv matches exactly, or null when the character or
        // the level is not found.
        return m_dic.TryGetValue( characterID, out datas ) ? datas.Find( arg => arg.enchant_lv == enchantLv ) : null;
    }

    #endregion

    #region private method

    /// <summary>
    /// CharTrainingData一覧読み込み
    /// </summary>
    private void LoadData()
    {
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>( DATA_PATH );

        // When the asset is missing, only an error is logged and m_dic keeps whatever it held
        // before.
        if( null != textAsset )
        {
            CharTrainingData charTrainingData = null;                       // キャラ鍛錬データ
            List<CharTrainingData> parseList = null;                        
            LitJson.JsonReader jsonReader = new LitJson.JsonReader( textAsset.text );
            int id = 0;                                                     // 鍛錬データkey

            m_dic.Clear(); // ロード前に初期化しとく

            while( jsonReader.Read() )
            {
                // The inner loop consumes the dataList array's end, so only the top-level array
                // end stops this loop.
                if( JsonUtil.IsArrayEndToken( jsonReader ) ) break;
                if( JsonUtil.IsObjectStartToken( jsonReader ) ) 
                {
                    id = 0;
                    parseList = new List<CharTrainingData>();
                }
                else if( JsonUtil.IsObjectEndToken( jsonReader ) )
                {
                    // GetEnchantLv and GetIntervalEnchantLv read DAN_UP rows in list order, so
                    // they depend on this ascending order.
                    parseList.Sort( ( CharTrainingData d1, CharTrainingData d2 ) =>
                    {
                        return d1.enchant_lv.CompareTo( d2.enchant_lv );
                    } );
                    // リストデータ取り込み時、鍛錬値で昇順ソートしておく
                    if( !m_dic.ContainsKey( id ) )
                    {
                        m_dic.Add( id, parseList );
                    }
                    else
                    {
                        // For a duplicate character id, the first list is kept and the later one
                        // is dropped.
                        Debug.LogError( "m_dic contains key : " + id );
                    }
                }
                else if( JsonUtil.IsPropertyToken( jsonReader ) ) 
                {
                    if( JsonUtil.IsPropertyName( jsonReader, "id" ) )
                    {
                        id = JsonUtil.GetValueInt( jsonReader );
                    }
                    else if( JsonUtil.IsPropertyName( jsonReader, "dataList" ) )
                    {
                        // リストの場合はコレを忘れずにやること
                        while( jsonReader.Read() )
                        {
                            
                            if( JsonUtil.IsArrayEndToken( jsonReader ) ) break;
                            // Each object inside dataList starts a new row, which is added to the
                            // current character's list when it closes.
                            if( JsonUtil.IsObjectStartToken( jsonReader ) ) charTrainingData = new CharTrainingData();
                            else if( JsonUtil.IsObjectEndToken( jsonReader ) )
                            {
                                parseList.Add( charTrainingData );
                                charTrainingData = null;
                            }
                            else if( JsonUtil.IsPropertyToken( jsonReader ) )
                            {
                                // Every property token of the current row is handed to the
                                // JsonParser base Parse, which fills the row's fields.
                                charTrainingData.Parse( charTrainingData, jsonReader );
                            }
                        }
                    }
                }
                
            }
            jsonReader.Close();
        }
        else
        {
            Debug.LogError( "file not find. Path : " + DATA_PATH );
        }

    }

    /// <summary>
    /// 指定鍛錬値を参照してデータリストを取得
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="enchant_lv"> 基準に設定する鍛錬値 </param>
    /// <returns> 付与開始鍛錬値が指定鍛錬値以下のデータリスト </returns>
    private List<CharTrainingData> GetDatasWithEnchantLv( int characterID, int enchant_lv )
    {
        if( !m_dic.ContainsKey( characterID ) )
        {
            // An unknown character triggers a full reload, which clears and rebuilds m_dic from
            // the file on every such call.
            LoadData();
        }

        List<CharTrainingData> resultList = new List<CharTrainingData>();
        if( 0 < enchant_lv && m_dic.ContainsKey( characterID ) )
        {
            resultList.AddRange( m_dic[characterID].FindAll( d =>
            {
                return d.enchant_lv <= enchant_lv;
            } ) );
        }

        return resultList;
    }


    /// <summary>
    /// 指定したキャラの次の段位に上がる直前の鍛錬値を取得する。次の段位が無ければ鍛錬値はそのまま。
    /// </summary>
    /// <param name="characterID"> キャラクターID </param>
    /// <param name="enchant_lv"> 基準の鍛錬値（結果で上書きされる）</param>
    public void GetIntervalEnchantLv(int characterID, ref int enchant_lv)
    {
        // nowDan は次の段位
        int nowDan = GetDan(characterID, enchant_lv) + 1;
        // When there is no next dan, GetEnchantLv returns 0 and the level stays as passed in.
        int nextEnchantLv = GetEnchantLv(characterID, nowDan);
        enchant_lv = nextEnchantLv == 0 ? enchant_lv : nextEnchantLv - 1;
    }


    #endregion

}
