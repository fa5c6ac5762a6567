/*
 * Turns JSON text into objects by reflection over a LitJson JsonReader; the text comes from a
 * Resources TextAsset or from a string. ParseJson creates an instance of the requested type and
 * walks the token stream: arrays fill generic lists item by item and integer tokens return int or
 * long. Object keys are matched to fields that carry a PropertyName attribute, and that
 * attribute's Call receives the field, the instance and the reader. The other helpers read the
 * current token as a string, number or boolean, and split delimited text into a typed list.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Reflection;

namespace Monster{

	public static class JsonConverter
	{
		public static object ToObjectByLoad(string path,Type t)
		{
			//Json text load.
			TextAsset data = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			JsonReader reader = new JsonReader (data.text);
			
			return ParseJson (reader, t);
		}
		
		public static object ToObjectByString(string text, Type t)
		{
			JsonReader reader = new JsonReader (text);
			return ParseJson (reader, t);
		}
		
		public static  object ParseJson(JsonReader reader,Type t)
		{
			// The type needs a public parameterless constructor; for a list, this instance is what
			// the items are added to.
			object target = System.Activator.CreateInstance (t);
			
			Type typeValue = target.GetType();
			
			do
			{
				if(reader.Token == JsonToken.ArrayStart)
				{
					while(reader.Read())
					{
						if(reader.Token == JsonToken.ArrayEnd)
							return target;
						
						// Items are added only for a generic type. Its first type argument decides
						// how each item is read, and any other item type is parsed recursively as
						// a nested value.
						if(typeValue.IsGenericType)
						{
							Type genType = typeValue.GetGenericArguments()[0];
							
							System.Collections.IList list = target as System.Collections.IList;
							
							if(genType == typeof(string)){
								list.Add(JsonUtil.GetValue(reader));
							}
							else if(genType == typeof(float) || genType == typeof(double) || genType == typeof(bool)){
								// These come from the raw token value through Convert.ChangeType,
								// so a JSON int 3 becomes 3.0 in a float list.
								list.Add(Convert.ChangeType(reader.Value, genType));
							}
							else{
								list.Add(ParseJson(reader,genType));
							}

						}
					}
				}
				else if(reader.Token == JsonToken.Int)
				{
					// For any other requested type nothing is returned here, and the outer loop
					// goes on to the next token.
					if(t == typeof(int))
						return JsonUtil.GetValueInt(reader);
					else if(t == typeof(long))
						return (long)JsonUtil.GetValueInt(reader);
				}
				else if(reader.Token == JsonToken.Long)
				{
					if(t == typeof(long))
						return JsonUtil.GetValueLong(reader);
				}
				else if(reader.Token == JsonToken.ObjectStart)
				{
					// propInd holds the index just past the last matched field, so keys that
					// arrive in field declaration order are found by a forward scan. Example with
					// fields A, B, C and keys B, C, A: after C propInd is 3, the forward scan
					// finds nothing for A, and the wrap-round scan finds it at 0.
					int propInd = 0;
					
					// Only fields are matched, public or not; properties are not considered.
					FieldInfo[] props = typeValue.GetFields(BindingFlags.NonPublic | 
					                                          BindingFlags.Public |
					                                          BindingFlags.Instance);
					
					while(reader.Read())
					{
						if(reader.Token == JsonToken.ObjectEnd)
						{
							return target;
						}
						else
						{
							FieldInfo prop = null;
							PropertyName propName = null;

							// A key matches when its lower-cased text equals valueName exactly, so
							// a valueName containing capitals never matches.
							for(int it=propInd; it<props.Length; it++)
							{
								prop = props[it];

								try {
									object[] attributes = prop.GetCustomAttributes(typeof(PropertyName), false);

									propName = ( attributes.Length > 0 ) ? (attributes[0] as PropertyName) : null;
								} catch(Exception e)
								{
									Debug.LogError(e);
								}
								// case insensitive
								if(propName != null && reader.Value.ToString().ToLower() == propName.valueName)
								{
									propInd=it;
									++it;
									break;
								}
								else
								{
									prop = null;
								}

							}
							// Wrap round only when the forward scan did not start at 0, since
							// otherwise every field has already been tried.
							if(prop ==null && propInd > 0)
							{
								int end = propInd;
								propInd = 0;
								for(int it=0; it<end; it++)
								{
									prop = props[it];

									try {
										object[] attributes = prop.GetCustomAttributes(typeof(PropertyName), false);
										
										propName = ( attributes.Length > 0 ) ? (attributes[0] as PropertyName) : null;
									} catch(Exception e)
									{
										Debug.LogError(e);
									}
									// case insensitive
									if(propName != null && reader.Value.ToString().ToLower()  == propName.valueName)
									{
										propInd=it;
										++it;
										break;
									}
									else
									{
										prop = null;
									}
									
								}
								
							}
							
							// not found property!
							if(prop ==null)
							{
								// For an unknown key, step onto its value and skip it. A scalar is
								// used up by this Read alone; an array or object is read up to its
								// matching end token.
								reader.Read();
								
								if(reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart)
								{
									// For an unknown key whose value is [1,{"x":2}], depth goes 1,
									// then 2 at the object start, 1 at its end and 0 at the
									// closing bracket, which leaves the reader on that bracket.
									int depth = 1;
									do
									{
										reader.Read();
										if(reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart)
											depth++;
										else if(reader.Token == JsonToken.ArrayEnd || reader.Token == JsonToken.ObjectEnd)
											depth--;
									}while(depth > 0);
								}
								
								continue;
							}
							
							// Starts the next forward scan after the field just matched.
							propInd++;
							
							try
							{
								// The reader is passed while still positioned on the key token.
								propName.Call(prop, target, reader);
							}
							catch(Exception e)
							{
								// A failure is logged with the instance, the key and the current
								// token value, and parsing goes on with the next key.
								if(reader.Value != null)
									Debug.LogError("SetValue: "+ target+"_"+propName.valueName+"_"+reader.Value.ToString() +"_"+ e);
								else
									Debug.LogError("SetValue: ["+ target+"]_["+propName.valueName+"]_[Null] "+ e);
							}
						}
						
					}
				}

			} while (reader.Read());

			return target;
		}

		public static string GetValue(JsonReader reader)
		{
			// When the reader is on a key, the value token after it is read first, so callers may
			// pass a reader positioned on either one.
			if(reader.Token.ToString() == "PropertyName")
				reader.Read();

			return reader.Value.ToString();
		}

		public static int GetValueInt(JsonReader reader)
		{
			return int.Parse(GetValue(reader));
		}

		public static long GetValueLong(JsonReader reader)
		{
			return long.Parse(GetValue(reader));
		}

		public static bool GetValueBoolean(JsonReader reader)
		{
			string val = GetValue(reader);
			
			// Accepts 0 and 1 and two casings of true and false before falling back to bool.Parse,
			// which throws on any other text.
			if(val == "0" || val == "false" || val == "False")
				return false;
			else if(val == "1" || val == "true" || val == "True")
				return true;
			else
				return bool.Parse(val);
		}

		public static float GetValueFloat(JsonReader reader)
		{
			// The invariant culture makes "1.5" parse the same whatever the device's locale.
			return float.Parse(GetValue(reader), System.Globalization.CultureInfo.InvariantCulture);
		}

		public static System.Collections.Generic.List<T> SplitToList<T>(string splitText, string splitPattern) where T : IConvertible
		{
			// splitPattern is a regular expression, so characters such as | or . must be escaped.
			// Each piece is converted with the invariant culture, and an empty piece, as in
			// "1,,2", makes a numeric conversion throw.
			string[] parts = System.Text.RegularExpressions.Regex.Split(splitText, splitPattern);
			
			System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
			for(int i=0; i<parts.Length; i++)
				list.Add((T)Convert.ChangeType(parts[i], typeof(T), System.Globalization.CultureInfo.InvariantCulture));
			
			return list;
		}

	}

}
