/*
 * Holds the voice server address, app credentials and timeout read by VoiceTalkController.
 * Built-in defaults stay in place until Parse overwrites them from a JSON config object.
 */
using LitJson;
using UnityEngine;

namespace VoiceTalk
{
    public static class VoiceTalkConfig
    {
        static string _address = "udp://kr.voice.gcloudcs.com:8700";
        static string _appID = "YOUR_APP_ID";
        static string _appKey = "YOUR_APP_KEY";
        static int _timeOutLimit = 15000;

        public static string Address { get { return _address; } }
        public static string AppID { get { return _appID; } }
        public static string AppKey { get { return _appKey; } }
        public static int TimeOutLimit { get { return _timeOutLimit; } }

        #region Config
        /// <summary>
        /// Reads tokens until the first object-end token, skipping the object start. Each
        /// recognized property name replaces its field with the value that follows it, and other
        /// tokens are passed over, so any setting absent from the JSON keeps its default.
        /// </summary>
        public static void Parse(JsonReader reader)
        {
            while (reader.Read())
            {
                if (JsonUtil.IsObjectStartToken(reader))
                {
                    continue;
                }

                if (JsonUtil.IsObjectEndToken(reader))
                {
                    break;
                }

                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "address"))
                    {
                        _address = JsonUtil.GetValue(reader);
                        continue;
                    }
                    if (JsonUtil.IsPropertyName(reader, "app_id"))
                    {
                        _appID = JsonUtil.GetValue(reader);
                        continue;
                    }
                    if (JsonUtil.IsPropertyName(reader, "app_key"))
                    {
                        _appKey = JsonUtil.GetValue(reader);
                        continue;
                    }
                    if (JsonUtil.IsPropertyName(reader, "time_out"))
                    {
                        // time_out is read as an integer and becomes TimeOutLimit, which the
                        // controller passes to its join and quit calls.
                        _timeOutLimit = JsonUtil.GetValueInt(reader);
                        continue;
                    }
                }
            }
        }
        #endregion //_Config
    }
}
