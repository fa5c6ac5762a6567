/*
 * Holds one reward entry (type, quantity, value, serial numbers and per-type sub-data) read from
 * JSON. ParseDropItemInfo walks an object token by token, collecting the "sub_data_array" strings
 * itself and handing every other property to the base parser. It then calls ParseSubDataArray,
 * which turns each string into a sub-data object chosen by msg_type. The equipment flags look up
 * msg_value in EquipDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class DropItemInfo : JsonParser<DropItemInfo>
{
    public bool message_box;
    public bool new_char_hist;
    public List<long> sn_array;
    public int msg_type;
    public int qty;
    public int msg_value;
    public int cur_qty;
    public int order;                                       // 주문 번호
    public List<string> sub_data_string_array;              // string으로 받아서 파싱해야 한다
    public List<IRewardSubData> sub_data_array;             // JsonParser를 사용하지 않고 파싱한다.

    public DropItemInfo()
    {
    }

    public REWARD_TYPE rewardType { get { return (REWARD_TYPE)msg_type; } }

    /// <summary>
    /// Reuses the existing list and replaces its contents, so anyone holding a reference to
    /// sn_array sees the new values.
    /// </summary>
    public void SetSnArray(List<long> sn_list)
    {
        if (null == sn_array)
            sn_array = new List<long>();
        sn_array.Clear();
        sn_array.AddRange(sn_list);
    }

    /// <summary>
    /// Same as the long overload, but each int is widened to long as it is copied.
    /// </summary>
    public void SetSnArray(List<int> sn_list)
    {
        if (null == sn_array)
            sn_array = new List<long>();
        sn_array.Clear();
        for (int i = 0; i < sn_list.Count; ++i)
        {
            sn_array.Add(sn_list[i]);
        }
    }


    public string GetDropListText()
    {
        StringBuilder sb = new StringBuilder();
        // For example, msg_type 3, qty 10 and msg_value 500 give "3-10-500".
        sb.AppendFormat("{0}-{1}-{2}", msg_type, qty, msg_value);
        return sb.ToString();
    }

    public bool IsLegendEquipment 
    {
        get
        {
            // msg_value is treated as an equipment id only for EQUIPMENT rewards; other types, or
            // an id with no data, give false.
            if (msg_type == (int)REWARD_TYPE.EQUIPMENT)
            {
                EquipData equip = EquipDataManager.GetEquipData(msg_value);
                if (equip != null)
                    return equip.isLegendary;
            }
            return false;
        }
    }

    public bool IsBeyondEquipment
    {
        get
        {
            if (msg_type == (int)REWARD_TYPE.EQUIPMENT)
            {
                EquipData equip = EquipDataManager.GetEquipData(msg_value);
                if (equip != null)
                    return equip.isBeyond;
            }
            return false;
        }
    }


    /// <summary>
    /// JsonParser를 사용하여 한줄로 정의될 수 없는 데이터를 파싱한다.
    /// </summary>
    public void ParseSubDataArray(List<string> _subDataStrings = null)
    {
        // A non-null argument replaces the stored strings; with null, whatever strings are already
        // stored are parsed again.
        if (null != _subDataStrings)
        {
            if (null == sub_data_string_array)
                sub_data_string_array = new List<string>();
            sub_data_string_array.Clear();
            sub_data_string_array.AddRange(_subDataStrings);
        }
        if (sub_data_string_array != null && 0 < sub_data_string_array.Count)
        {
            if (null == sub_data_array)
                sub_data_array = new List<IRewardSubData>();
            // Cleared on each call so repeated parsing does not duplicate entries. Reward types
            // other than the three below add nothing, so this list can be shorter than the string
            // list.
            sub_data_array.Clear();
            for (int i = 0; i < sub_data_string_array.Count; ++i)
            {
                if (string.IsNullOrEmpty(sub_data_string_array[i]))
                    continue;
                if (rewardType == REWARD_TYPE.SOUL_STONE)
                    sub_data_array.Add(new RewardSubDataSoulStone(sub_data_string_array[i]));
                else if (rewardType == REWARD_TYPE.EQUIPMENT)
                    sub_data_array.Add(new RewardSubDataEquipment(sub_data_string_array[i]));
                else if (rewardType == REWARD_TYPE.PET)
                    sub_data_array.Add(new RewardSubDataPet(sub_data_string_array[i]));
            }
        }
    }

    public void ParseDropItemInfo(LitJson.JsonReader reader)
    {
        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
                break;

            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "sub_data_array"))
                {
                    // Tokens are read until the array ends; only string tokens are kept, so the
                    // array-start token and non-string items are skipped.
                    if (null == sub_data_string_array)
                        sub_data_string_array = new List<string>();
                    sub_data_string_array.Clear();
                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayEndToken(reader))
                            break;
                        if (reader.Token == LitJson.JsonToken.String)
                            sub_data_string_array.Add(JsonUtil.GetValue(reader));
                    }
                }
                else
                {
                    base.Parse(this, reader);
                }
            }
        }
        // Sub-data is built only after the whole object is read, because its type depends on
        // msg_type, which may appear after sub_data_array in the JSON.
        if (null != sub_data_string_array)
            ParseSubDataArray();
    }
}
