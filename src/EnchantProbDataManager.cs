/*
 * Loads enchant probabilities once from a JSON text asset into a Hashtable. Instance creates the
 * object lazily and registers it with DataManagerHelper. Destructor clears the table and the
 * instance, so the next Instance access reads the file again.
 */
using System.Collections;
using LitJson;

public class EnchantProbDataManager : IDataManager
{
    //< T_ENCHANT_PROB >
    private Hashtable enchantProbTable_ = new Hashtable();
    private EnchantProbDataManager() { LoadData(); }

    private static EnchantProbDataManager instance_ = null;
    public static EnchantProbDataManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new EnchantProbDataManager();
                DataManagerHelper.Instance.Add(instance_);
            }

            return instance_;
        }
    }
    
    public void Destructor()
    {
        enchantProbTable_.Clear();
        instance_ = null;
    }

    private void LoadData()
    {
        sEnchantProbData data;
        data = new sEnchantProbData();

        // target and source are not reset between objects, so an object lacking either field
        // reuses the previous object's value.
        int target = 0;
        int source = 0;

        UnityEngine.TextAsset textAsset = AssetBundleLoader.Load<UnityEngine.TextAsset>("text/data/enchantProbList.txt");
        JsonReader jsonReader = new JsonReader(textAsset.text);
        while (jsonReader.Read())
        {
            if ("ObjectEnd" == jsonReader.Token.ToString())
            {
                // Each object's end stores the current values under target and source joined as
                // text, so target 1 with source 12 gives key "112"; GetData callers must build
                // keys the same way. Hashtable.Add throws on a key already present.
                enchantProbTable_.Add(target.ToString() + source.ToString(), data);
            }
            else if ("PropertyName" == jsonReader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(jsonReader, "target")) { target = JsonUtil.GetValueInt(jsonReader); continue; }

                if (JsonUtil.IsPropertyName(jsonReader, "source")) { source = JsonUtil.GetValueInt(jsonReader); continue; }
                if (JsonUtil.IsPropertyName(jsonReader, "prob")) { data.prob = JsonUtil.GetValueInt(jsonReader); continue; }
                if (JsonUtil.IsPropertyName(jsonReader, "point")) { data.point = JsonUtil.GetValueInt(jsonReader); continue; }
            }
        }

        jsonReader.Close();
    }
    
    public sEnchantProbData GetData(string key)
    {
        return (sEnchantProbData)enchantProbTable_[key];
    }
}
