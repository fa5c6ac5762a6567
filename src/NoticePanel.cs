/*
 * Shows a queue of notices parsed from JSON one at a time, then hands control back to the scene's
 * TitleMain. Show fills noticeList_ from the notice_list array, sorts it so higher msg_type values
 * come first, and calls OnCloseNotice. That call pops the head entry and shows its text only when
 * the type is 1. Each later close pops the next entry, and once the list is empty the panel hides
 * and TitleMain receives ReadyToLogin. A day stored under the NoticeDate key records a "don't show
 * today" choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/title/NoticePanel")]
public class NoticePanel : MonoBehaviour
{
    public GameObject textNotice;
    public UILabel noticeLabel;
    public UIToggle dontShowCheckbox;

    /// <summary>
    /// Pairs of msg_type and msg_dtl; entries are removed from the front as they are shown.
    /// </summary>
    List<KeyValuePair<int, string>> noticeList_ = new List<KeyValuePair<int, string>>();

    /// <summary>
    /// WebView ภฬตทนทฮ ฟรผ ถฐวแ ฑธ
    /// </summary>
    private bool IsWebViewOpenable()
    {
        if( !PlayerPrefs.HasKey("NoticeDate") ) {
            return true;
        }
        // The value holds DateTime ticks written by OnCloseWebView; long.Parse throws if it is not
        // a number.
        long dateByLong = long.Parse(PlayerPrefs.GetString("NoticeDate"));
        DateTime lastSavedTime = new DateTime(dateByLong);
        // Returns false only when the saved calendar date equals today, so the suppression ends at
        // the next local midnight.
        if( DateTime.Today.Year == lastSavedTime.Year &&
           DateTime.Today.Month == lastSavedTime.Month &&
           DateTime.Today.Day == lastSavedTime.Day) {
            return false;
        }

        return true;
    }

    private void OnCloseWebView()
    {
        if( dontShowCheckbox.value ) {
            // DateTime.Today is midnight, so the ticks store the date without the time of day.
            PlayerPrefs.SetString("NoticeDate", DateTime.Today.Ticks.ToString());
        }

        OnCloseNotice();
    }

    #region Notice

    /// <summary>
    /// ๔
    /// </summary>
    private void OnCloseNotice()
    {
        if( noticeList_.Count == 0 ) {
            ReadyToLogin();
            return;
        }

        gameObject.SetActive(true);

        int msg_type = noticeList_[0].Key;
        string msg_dtl = noticeList_[0].Value;

        noticeList_.RemoveAt(0);

        // ฟรธ
        if( msg_type == 1 ) {
            noticeLabel.text = msg_dtl;
        }

        // Any type other than 1 hides the text object and leaves the label unchanged.
        textNotice.SetActive( msg_type == 1 );
    }

    /// <summary>
    /// ฐ
    /// </summary>
    private void ReadyToLogin()
    {
        gameObject.SetActive(false);
        // A TitleMain must exist in the scene; the result is used without a null check.
        TitleMain titleMain = FindObjectOfType(typeof(TitleMain)) as TitleMain;
        titleMain.SendMessage("ReadyToLogin");
    }

    public void Show(string text)
    {
        // These carry over between objects, so an object missing a key inherits the previous
        // object's value, and the first defaults to type 1 with null text.
        int msg_type = 1;
        string msg_dtl = null;

        // JSON data parser.
        JsonReader reader = new JsonReader(text);
        while( reader.Read() ) {
            if( JsonUtil.IsPropertyName(reader, "notice_list") ) {
                while(reader.Read()) {
                    if( JsonUtil.IsArrayEndToken( reader ) ) break;

                    if( JsonUtil.IsObjectEndToken (reader) ) {
                        // One entry is appended at each object end inside the array.
                        noticeList_.Add( new KeyValuePair<int, string>(msg_type, msg_dtl) );
                    } else if( JsonUtil.IsPropertyToken(reader) ) {
                        if( JsonUtil.IsPropertyName(reader, "msg_type") ) 		{ msg_type = JsonUtil.GetValueInt(reader); }
                        else if( JsonUtil.IsPropertyName(reader, "msg_dtl") ) 	{ msg_dtl = JsonUtil.GetValue(reader); }
                    }
                }
            }
        }
        reader.Close();

        // ึ์ฟ อทฤผญ ๚ฟก นฐอ ศฟร.
        // msg_type... -1 	: อ ฒฯ ถฐนซ ฐแฟ ทฮ ๐. NPC อ ๗ำ..
        //			 1		: ฝบ Text Notice ฝร.
        noticeList_.Sort(SortFunction);

        OnCloseNotice();
    }

    /// <summary>
    /// Orders by descending key, so keys 1 and -1 put the type-1 entry first; List.Sort is
    /// unstable, so entries with equal keys may change order.
    /// </summary>
    private static int SortFunction(KeyValuePair<int, string> a, KeyValuePair<int, string> b)
    {
        if (a.Key < b.Key) {
            return 1;
        } else if (a.Key > b.Key) {
            return -1;
        } else {
            return 0;
        }
    }

    #endregion
}
