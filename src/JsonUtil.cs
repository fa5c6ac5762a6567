using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// Helpers for walking a LitJson JsonReader token by token, as the hand-written parsers of the
/// server replies do: the parser stops on a property name with IsPropertyName, then a GetValue*
/// call steps onto that property's value and reads it. When the reader already sits on a value,
/// GetValue* reads that value without moving.
/// </summary>
public static class JsonUtil
{
	/// <summary>The current value as text (numbers in invariant form); a JSON null gives "".</summary>
	public static string GetValue(this JsonReader reader)
	{
		if (reader.Token == JsonToken.PropertyName)
		{
			reader.Read();
		}

		object value = reader.Value;
		if (value == null)
		{
			return string.Empty;
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads forward from the reader's position to the first property with the given name, at any
	/// depth, and returns its value as text; null when the rest of the text has no such property.
	/// </summary>
	public static string GetValue(JsonReader reader, string propertyName)
	{
		while (reader.Read())
		{
			if (IsPropertyName(reader, propertyName))
			{
				return GetValue(reader);
			}
		}
		return null;
	}

	public static int GetValueInt(this JsonReader reader)
	{
		string text = GetValue(reader);
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}

		int result;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		// Numbers sent as 3.0 or 1e3 are read through double and truncated.
		return (int)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public static long GetValueLong(this JsonReader reader)
	{
		string text = GetValue(reader);
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}

		long result;
		if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return (long)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public static float GetValueFloat(JsonReader reader)
	{
		string text = GetValue(reader);
		if (string.IsNullOrEmpty(text))
		{
			return 0f;
		}
		return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>Accepts true/false in any case and the numbers 0 and 1 (as numbers or text).</summary>
	public static bool GetValueBoolean(JsonReader reader)
	{
		string text = GetValue(reader);
		if (string.IsNullOrEmpty(text) || text == "0")
		{
			return false;
		}
		if (text == "1")
		{
			return true;
		}
		return bool.Parse(text);
	}

	/// <summary>
	/// Reads an array of integers: from its property name, from its opening bracket, or from the
	/// token before it. The reader is left on the closing bracket.
	/// </summary>
	public static List<int> GetValueIntArray(JsonReader reader)
	{
		List<int> result = new List<int>();
		if (reader.Token != JsonToken.ArrayStart)
		{
			reader.Read();
		}
		if (reader.Token != JsonToken.ArrayStart)
		{
			return result;
		}

		while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
		{
			result.Add(GetValueInt(reader));
		}
		return result;
	}

	/// <summary>
	/// Reads an array of objects from its property name (or its opening bracket), building each
	/// element with Monster.JsonConverter (fields marked with the Property* attributes) and handing
	/// it to onElement. The reader is left on the closing bracket.
	/// </summary>
	public static void ParseArray<T>(ref JsonReader reader, Action<T> onElement)
	{
		if (reader.Token != JsonToken.ArrayStart)
		{
			reader.Read();
		}
		if (reader.Token != JsonToken.ArrayStart)
		{
			return;
		}

		while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
		{
			T element = (T)Monster.JsonConverter.ParseJson(reader, typeof(T));
			if (onElement != null)
			{
				onElement(element);
			}
		}
	}

	/// <summary>Builds a T from JSON text with Monster.JsonConverter; null for empty text.</summary>
	public static T Parse<T>(string text) where T : class
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return Monster.JsonConverter.ToObjectByString(text, typeof(T)) as T;
	}

	public static bool IsPropertyToken(this JsonReader reader)
	{
		return reader.Token == JsonToken.PropertyName;
	}

	public static bool IsPropertyName(this JsonReader reader, string name)
	{
		return reader.Token == JsonToken.PropertyName && (reader.Value as string) == name;
	}

	/// <summary>True on a property name that contains the given text (e.g. "mobs" in "boss_mobs").</summary>
	public static bool IsPropertyContainsName(JsonReader reader, string name)
	{
		if (reader.Token != JsonToken.PropertyName)
		{
			return false;
		}
		string value = reader.Value as string;
		return value != null && value.Contains(name);
	}

	public static bool IsObjectStartToken(this JsonReader reader)
	{
		return reader.Token == JsonToken.ObjectStart;
	}

	public static bool IsObjectEndToken(this JsonReader reader)
	{
		return reader.Token == JsonToken.ObjectEnd;
	}

	public static bool IsArrayStartToken(JsonReader reader)
	{
		return reader.Token == JsonToken.ArrayStart;
	}

	public static bool IsArrayEndToken(this JsonReader reader)
	{
		return reader.Token == JsonToken.ArrayEnd;
	}

	public static bool IsValueNull(JsonReader reader)
	{
		return reader.Token == JsonToken.Null;
	}
}
