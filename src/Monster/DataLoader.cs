/*
 * Maps JSON values onto fields of data classes through attributes. Each field attribute records a
 * lower-cased JSON key, and its Call reads the current value from a LitJson reader and stores it
 * into the given object with reflection, converting it according to the attribute kind. DataObject
 * wraps parsed data as a ScriptableObject asset. The two class attributes pair JSON sources with
 * asset destinations, either per file or per folder.
 */
using LitJson;
using Monster;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Monster
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class JsonExportAttr : Attribute, IJsonExportAttr
    {
        public string jsonPath;
        public string scriptablePath;

        public JsonExportAttr(string jsonPath, string scriptablePath)
        {
            this.jsonPath = jsonPath;
            this.scriptablePath = scriptablePath;
        }
    }


    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class JsonExportFolderAttr : Attribute, IJsonExportAttr
    {
        /// <summary>
        /// The constructor leaves both lists null and sets only the folder strings.
        /// </summary>
        public List<string> jsonPaths;
        public List<string> scriptablePaths;

        public string jsonFolder;
        public string scriptableFolder;


        public JsonExportFolderAttr(string jsonFolder, string scriptableFolder)
        {
            this.jsonFolder = jsonFolder;
            this.scriptableFolder = scriptableFolder;
        }
    }


    [System.Serializable]
    public class DataObject<T> : ScriptableObject, IDisposable, IJsonToScriptableExport
    {
        public T data;


        public DataObject()
        {
        }

        /// <summary>
        /// Casts the untyped result to T, so passing an object of another type throws
        /// InvalidCastException.
        /// </summary>
        public void SetData(object data)
        {
            this.data = (T)data;
        }

        /// <summary>
        /// Virtual no-op hook that subclasses can override for work after the data is set.
        /// </summary>
        public virtual void PostProcess()
        {
        }

        public void Dispose()
        {
            // Clears only the reference to the data and does not destroy the ScriptableObject
            // itself.
            data = default(T);
        }
    }



    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public abstract class PropertyName : Attribute
    {
        public System.Type key;
        public string valueName;

        public PropertyName(string valueName)
        {
            // Keys are stored lower-cased, e.g. "HitCount" becomes "hitcount"; a null name throws
            // here.
            this.valueName = valueName.ToLower();
        }

        /// <summary>
        /// The default does nothing and consumes no token, so an attribute without an override,
        /// such as PropertyData, leaves its field untouched.
        /// </summary>
        virtual public void Call(FieldInfo info, object item, JsonReader reader)
        {

        }

        static public string GetValue(JsonReader reader)
        {
            // Checking the token kind lets Call run whether the reader sits on the key or already
            // on its value; on a key it first advances one token.
            if (reader.Token.ToString() == "PropertyName")
            {
                reader.Read();
            }
            return reader.Value.ToString();
        }

        static public bool GetValueBoolean(JsonReader reader)
        {
            string text = GetValue(reader);
            // Accepts 0/1 and true/false in two casings; any other text goes to bool.Parse, which
            // ignores case and throws FormatException on text such as "yes".
            if (text == "0" || text == "false" || text == "False")
                return false;
            else if (text == "1" || text == "true" || text == "True")
                return true;
            else
                return bool.Parse(text);
        }

        static public List<T> SplitToList<T>(string splitText, string splitPattern) where T : IConvertible
        {
            // splitPattern is a regular expression, so characters like "|" or "." need escaping;
            // "1,2,3" split on "," yields "1", "2", "3". An empty input yields one empty element,
            // which fails conversion for numbers.
            string[] splitResult = Regex.Split(splitText, splitPattern);
            List<T> listResult = new List<T>();
            for (int i = 0; i < splitResult.Length; ++i)
            {
                // Conversion uses the invariant culture. Bool elements accept only true or false in
                // any casing, not "0" or "1".
                listResult.Add((T)Convert.ChangeType(splitResult[i], typeof(T), System.Globalization.CultureInfo.InvariantCulture));
            }

            return listResult;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyInt : PropertyName
    {
        public PropertyInt(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            string value = GetValue(reader);
            int result = 0;
            try
            {
                // Parsing uses the current culture; on any failure the error is logged and the
                // field keeps its previous value.
                result = int.Parse(value);

                info.SetValue(item, result);
            }
            catch (Exception)
            {
                Debug.Log("PropertyInt::Call <= not integer type");
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyFloat : PropertyName
    {
        public PropertyFloat(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            // The invariant culture makes "1.5" parse the same in every locale; unlike
            // PropertyInt, a bad value throws to the caller.
            info.SetValue(item, float.Parse(GetValue(reader), System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyLong : PropertyName
    {
        public PropertyLong(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            // There is no catch here, so a non-numeric value throws FormatException to the caller.
            info.SetValue(item, long.Parse(GetValue(reader)));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyString : PropertyName
    {
        public PropertyString(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            info.SetValue(item, GetValue(reader));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyBool : PropertyName
    {
        public PropertyBool(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            info.SetValue(item, GetValueBoolean(reader));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyEnum : PropertyName
    {
        public PropertyEnum(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            string value = GetValue(reader);
            // The value is parsed as a plain integer, so the JSON must hold the numeric value
            // rather than a member name, and that int is what gets passed to SetValue.
            int result = int.Parse(value);

            info.SetValue(item, result);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertySplit : PropertyName
    {
        public string splitPattern;

        public PropertySplit(string valueName, string splitPattern) : base(valueName)
        {
            this.splitPattern = splitPattern;
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            string splitText = GetValue(reader);

            // Only generic field types are handled; for any other field type the value is read and
            // dropped.
            if (info.FieldType.IsGenericType)
            {
                System.Type argType = info.FieldType.GetGenericArguments()[0];

                System.Collections.IList result = null;
                try
                {
                    // Element types other than int, float, bool and string leave result null, and
                    // that null is then stored into the field.
                    if (argType == typeof(int))
                        result = SplitToList<int>(splitText, splitPattern);
                    else if (argType == typeof(float))
                        result = SplitToList<float>(splitText, splitPattern);
                    else if (argType == typeof(bool))
                        result = SplitToList<bool>(splitText, splitPattern);
                    else if (argType == typeof(string))
                        result = SplitToList<string>(splitText, splitPattern);

                    info.SetValue(item, result);
                }
                catch
                {
                    // Any conversion failure from SplitToList is logged with the key, and the
                    // field is left unchanged.
                    Debug.LogError("check splitPattern: " + valueName);
                }

            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyCustom : PropertyName
    {
        public Function func;

        public PropertyCustom(string valueName, System.Type t, string method) : base(valueName)
        {
            try
            {
                // Binds the named method of t as a delegate with no target, so it must be static
                // with the signature object(object, string, string). A signature mismatch yields
                // null instead of throwing, and an unknown method name throws here and is logged.
                func = (Function)System.Delegate.CreateDelegate(typeof(Function), t.GetMethod(method), false);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            string value = GetValue(reader);

            // With no bound delegate, the value token is still consumed but the field is left
            // unchanged.
            if (func != null)
            {
                // The converter receives the owning object, the lower-cased key and the raw value
                // text, and its return value is stored as is.
                object result = func(item, valueName, value);
                info.SetValue(item, result);
            }
        }

        public delegate System.Object Function(object owner, string name, string value);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyObject : PropertyName
    {
        public PropertyObject(string valueName) : base(valueName)
        {
        }

        public override void Call(FieldInfo info, object item, JsonReader reader)
        {
            // The reader is handed over without GetValue, so JsonConverter.ParseJson consumes the
            // nested value from the current token and builds an instance of the field's type.
            object result = JsonConverter.ParseJson(reader, info.FieldType);
            info.SetValue(item, result);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class PropertyData : PropertyName
    {
        public string rootPath;
        public string ext;

        public PropertyData(string valueName, string ext, string rootPath = "") : base(valueName)
        {
            this.rootPath = rootPath;
            // Stores the extension with a leading dot, e.g. "png" becomes ".png", and an empty ext
            // gives ".".
            this.ext = "." + ext;
        }
    }
}
