/*
 * Writes a store price into a UILabel and shows the symbol object that matches the store's number
 * format.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/UIWidgetStorePrice")]
public class UIWidgetStorePrice : MonoBehaviour
{
    public GameObject _wonSymbol = null;
    public GameObject _dollarSymbol = null;
    public UILabel _labelPrice = null;

    public void SetPrice(StoreType storeType, string format, int price)
    {
        string strValue = string.Empty;
        bool isDollar = false;
        if (storeType == StoreType.AppStore)
        {
            // AppStore prices are read as hundredths and shown with two decimals, so 199 becomes
            // "1.99", with _dollarSymbol shown. A non-empty format must contain {0}.
            strValue = string.Format(string.IsNullOrEmpty(format) ? "{0}" : format,
                string.Format("{0,0:f2}", price * 0.01f));

            isDollar = true;
        }
        else
        {
            // Other stores show the whole number with group separators, so 12000 becomes "12,000"
            // where the culture uses commas.
            strValue = string.Format(string.IsNullOrEmpty(format) ? "{0}" : format,
                string.Format("{0:#,###0}", price));
        }

        _labelPrice.text = strValue;
        // Exactly one symbol object is active after each call.
        _wonSymbol.SetActive(!isDollar);
        _dollarSymbol.SetActive(isDollar);
    }
}
