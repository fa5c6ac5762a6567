/*
 * Reads one JSON property at a time by reflection. Parse gets a LitJson reader positioned on a
 * property token, finds a public field of obj with the same name, and reads the value according to
 * that field's type. The caller moves the reader between calls, so Parse runs once per property.
 * When nothing is stored, MoveToNextProperty skips the value, including whole nested arrays or
 * objects, so the next call starts on the next property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TORRALOR;
using LitJson;
using SaveData;

[Serializable]
public class JsonParser<T>
{
	// Deserliaze
	public virtual void Parse(T obj, JsonReader reader)
	{
		bool isParsed = false;
		// Static public fields are matched too, so a static field with a property's name is
		// overwritten by every parsed object.
		FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
		foreach (FieldInfo field in fields)
		{
			if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, field.Name))
			{
				try
				{
					System.Object valueObj = null;
					if (field.FieldType == typeof(int))
					{
						valueObj = JsonUtil.GetValueInt(reader);
					}
					else if (field.FieldType == typeof(long))
					{
						valueObj = JsonUtil.GetValueLong(reader);
					}
					else if (field.FieldType == typeof(float))
					{
						valueObj = JsonUtil.GetValueFloat(reader);
					}
					else if (field.FieldType == typeof(bool))
					{
						valueObj = JsonUtil.GetValueBoolean(reader);
					}
					else if (field.FieldType == typeof(string))
					{
						valueObj = JsonUtil.GetValue(reader);
					}
					else if (field.FieldType == typeof(List<int>))
					{
						if (valueObj == null)
							valueObj = new List<int>();

						// List fields read element tokens until the closing bracket. For
						// List<int>, Long tokens are logged and dropped, so [1, 5000000000, 2]
						// yields [1, 2].
						while (reader.Read() == true)
						{
							if (JsonUtil.IsArrayEndToken(reader))
								break;

							if (reader.Token == JsonToken.Int)
							{
								((List<int>)valueObj).Add(JsonUtil.GetValueInt(reader));
							}
							else if (reader.Token == JsonToken.Long)
							{
								UnityEngine.Debug.LogError("Occurred overflow. (Long->Int)");
							}
						}
					}
					else if (field.FieldType == typeof(List<long>))
					{
						if (valueObj == null)
							valueObj = new List<long>();

						while (reader.Read() == true)
						{
							if (JsonUtil.IsArrayEndToken(reader))
								break;

							// List<long> accepts both Int and Long tokens; any other token, such
							// as null, is passed over.
							if (reader.Token == JsonToken.Long)
							{
								((List<long>)valueObj).Add(JsonUtil.GetValueLong(reader));
							}
							else if (reader.Token == JsonToken.Int)
							{
								((List<long>)valueObj).Add(JsonUtil.GetValueInt(reader));
							}
						}
					}
					else if (field.FieldType == typeof(List<string>))
					{
						if (valueObj == null)
							valueObj = new List<string>();

						while (reader.Read() == true)
						{
							if (JsonUtil.IsArrayEndToken(reader))
								break;

							if (reader.Token == JsonToken.String)
							{
								((List<string>)valueObj).Add(JsonUtil.GetValue(reader));
							}
						}
					}
					else if (field.FieldType.IsEnum == true)
					{
						valueObj = JsonUtil.GetValueInt(reader);
					}


					else if (field.FieldType == typeof(TorraLorInt))
					{
						valueObj = new TorraLorInt();
						((TorraLorInt)valueObj).set(JsonUtil.GetValueInt(reader));
					}
					else if (field.FieldType == typeof(TorraLorFloat))
					{
						valueObj = new TorraLorFloat();
						((TorraLorFloat)valueObj).set(JsonUtil.GetValueFloat(reader));
					}
					else if (field.FieldType == typeof(TorraLorLong))
					{
						valueObj = new TorraLorLong();
						((TorraLorLong)valueObj).set(JsonUtil.GetValueLong(reader));
					}

					// A field type outside these branches leaves valueObj null, so nothing is set
					// and the value is skipped below.
					if (valueObj != null)
					{
						field.SetValue(obj, valueObj);
						isParsed = true;
					}
				}
				catch (System.Exception ex)
				{
					UnityEngine.Debug.LogError("[ParseError] \"" + field.Name + "\" object occurred exception.");
					CyraVan.DebugLog("JsonParse Error : " + ex.ToString());
					// The failure is logged with the field name and rethrown, so one bad value
					// aborts the caller's whole parse.
					throw ex;
				}

				// Only the first field with a matching name is used.
				break;
			}
		}

		// An unmatched or unread property still has its value consumed, keeping the reader aligned
		// for the next property (a token that is no property has no value to skip).
		if (isParsed == false && JsonUtil.IsPropertyToken(reader))
			MoveToNextProperty(reader);
	}

	/// <summary>
	/// Reads one token past the property name. A scalar is consumed by that single read, while an
	/// array or object is skipped by counting depth. For example, [1,[2],3] moves the count through
	/// 1, 2, 1 and 0, and reading stops on the outer ].
	/// </summary>
	private void MoveToNextProperty(JsonReader reader)
	{
		if (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				int n = 1;
				while (reader.Read())
				{
					if (JsonUtil.IsArrayStartToken(reader))
						n++;
					if (JsonUtil.IsArrayEndToken(reader))
					{
						n--;
						if (n == 0)
							break;
					}
				}
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				int n = 1;
				while (reader.Read())
				{
					if (JsonUtil.IsObjectStartToken(reader))
						n++;
					if (JsonUtil.IsObjectEndToken(reader))
					{
						n--;
						if (n == 0)
							break;
					}
				}
			}
		}
	}
}
