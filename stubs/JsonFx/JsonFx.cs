// Stand-in for JsonFx.Json: JsonWriter writes an object's public properties and fields as JSON (via
// System.Text.Json), honouring [JsonIgnore].
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class JsonIgnoreAttribute : Attribute { }

	public class JsonWriter
	{
		readonly StringBuilder output;

		public JsonWriter(StringBuilder output) { this.output = output; }

		public void Write(object value)
		{
			JsonNode node = ToNode(value);
			output.Append(node == null ? "null" : node.ToJsonString());
		}

		// Read/write public properties and public fields; enums by name; lists as arrays.
		static JsonNode ToNode(object value)
		{
			if (value == null) return null;
			if (value is string || value is char || value is Guid || value is DateTime) return JsonValue.Create(value is DateTime ? ((DateTime)value).ToString("o") : value.ToString());
			if (value is Enum) return JsonValue.Create(value.ToString());
			if (value is bool) return JsonValue.Create((bool)value);
			// Every primitive number, integer or not, is converted to double here, so a long past
			// 2^53 comes out rounded; JsonFx writes integer types from their own value.
			if (value is IConvertible && value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
			if (value is decimal) return JsonValue.Create((decimal)value);
			if (value is IDictionary)
			{
				JsonObject dict = new JsonObject();
				foreach (DictionaryEntry e in (IDictionary)value) dict[e.Key.ToString()] = ToNode(e.Value);
				return dict;
			}
			if (value is IEnumerable)
			{
				JsonArray array = new JsonArray();
				foreach (object item in (IEnumerable)value) array.Add(ToNode(item));
				return array;
			}
			JsonObject obj = new JsonObject();
			Type type = value.GetType();
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || !p.CanWrite || p.GetGetMethod() == null || p.GetIndexParameters().Length > 0 || p.IsDefined(typeof(JsonIgnoreAttribute), true)) continue;
				obj[p.Name] = ToNode(p.GetValue(value, null));
			}
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(JsonIgnoreAttribute), true)) continue;
				obj[f.Name] = ToNode(f.GetValue(value));
			}
			return obj;
		}
	}
}
