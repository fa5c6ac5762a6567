/*
 * Immutable pair of a code and a message. It can be built from a JSON object with code and message
 * fields and written back as JSON. On read the message is URL-unescaped.
 */
using UnityEngine;

//- NMResult
public struct NMResult
{
    private int _code;
    private string _message;

    public NMResult(int code, string message)
    {
        _code = code;
        _message = message;
    }

    public int code
    {
        get { return _code; }
    }
    public string message
    {
        get { return _message; }
    }

    public static NMResult MakeWithJson(string json)
    {
        int code;
        string message;

        LitJson.JsonReader reader = new LitJson.JsonReader(json);
        // If the code field is missing or not an integer, TryParse fails and leaves code at 0. For
        // example, "abc" gives 0.
        int.TryParse(JsonUtil.GetValue(reader, "code"), out code);
        message = WWW.UnEscapeURL(JsonUtil.GetValue(reader, "message"));

        reader.Close();

        return new NMResult(code, message);
    }

    public override string ToString()
    {
        return string.Format("code:{0},message:{1}", code, message);
    }

    public string ToJsonString()
    {
        LitJson.JsonWriter writer = new LitJson.JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("code");

        writer.Write(code);
        writer.WritePropertyName("message");
        // A null message is written as an empty string, so the output always has a string message
        // field.
        writer.Write(message == null ? string.Empty : message);

        writer.WriteObjectEnd();

        return writer.ToString();
    }
}
