/*
 * Deserialize parses the text into a JsonDocument and converts the tree recursively through
 * ToValue. Serialize walks a value recursively through Write into a UTF-8 buffer. A value read by
 * Deserialize writes back as equivalent JSON, although a number such as 1.0 comes back as 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace RoboCraft.MiniJSON
{
	/// <summary>
	/// JSON text to plain values and back: objects are Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, whole numbers long, other numbers double. Text that isn't JSON reads as null.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				// ToValue copies every value into new objects, so nothing returned depends on the
				// document after it is disposed.
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToValue(document.RootElement);
			}
			catch (JsonException)
			{
				// Malformed input raises JsonException and reads as null, the same result as a
				// JSON null or a null argument.
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// The writer is disposed, and so flushed, before ToArray reads the stream. Reading
				// inside its using block could miss bytes still buffered.
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						table[property.Name] = ToValue(property.Value);
					return table;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToValue(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					// Example: 42 returns long 42, while 4.2, or a whole number beyond the long
					// range, returns a double.
					if (element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					// JSON null, and any kind not listed above, reads as null.
					return null;
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is string || value is char || value is Enum)
				writer.WriteStringValue(value.ToString());
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is float || value is double || value is decimal)
				writer.WriteNumberValue(Convert.ToDouble(value));
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
				writer.WriteNumberValue(Convert.ToInt64(value));
			else if (value is ulong)
				writer.WriteNumberValue((ulong)value);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
