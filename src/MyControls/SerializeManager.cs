using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace MyControls
{
	/// <summary>
	/// JSON in the loose form the rest of the library reads: objects as Dictionary&lt;string, object&gt;,
	/// arrays as object[].
	/// </summary>
	public class SerializeManager
	{
		private static JsonSerializerOptions options = new JsonSerializerOptions()
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver()
			{
				Modifiers =
				{
					ti =>
					{
						foreach (JsonPropertyInfo p in ti.Properties)
							if (p.AttributeProvider != null && p.AttributeProvider.IsDefined(typeof(ScriptIgnoreAttribute), true))
								p.ShouldSerialize = (o, v) => false;
					}
				}
			}
		};

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}

		/// <summary>
		/// With decode the text is first decoded with MySecurity.DecodeData.
		/// </summary>
		public static object DeSerialize(string text, bool decode)
		{
			if (decode)
				text = MySecurity.DecodeData(text);
			if (StringHelper.NullOrEmpty(text))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				return ToObject(doc.RootElement);
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = ToObject(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						l.Add(ToObject(item));
					return l.ToArray();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					int i;
					long lg;
					if (e.TryGetInt32(out i))
						return i;
					if (e.TryGetInt64(out lg))
						return lg;
					return e.GetDecimal();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static bool ParamKeyExist(object objdata, string key)
		{
			return objdata is IDictionary && ((IDictionary)objdata).Contains(key);
		}

		/// <summary>
		/// Sets property propertyname (key where empty) of objclass from the entry keyprefix + key.
		/// </summary>
		public static void SetPropertyValue(object objdata, string keyprefix, string key, object objclass, string propertyname, object defaultValue)
		{
			object value = StringHelper.GetParamValue(objdata, keyprefix + key);
			MyClassManager.SetPropertyValuee(objclass, string.IsNullOrEmpty(propertyname) ? key : propertyname, value, defaultValue);
		}

		/// <summary>
		/// A deep copy through MySecurity's binary round trip; the type must be [Serializable].
		/// </summary>
		public static object CloneObjectt(object obj)
		{
			return MySecurity.DeserializeObject(MySecurity.SerializeObject(obj));
		}
	}
}
