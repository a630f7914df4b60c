// Stand-in for the MiniJSON plug-in (global class): JsonDecode gives Hashtable, ArrayList, string,
// double, bool or null, and null for text that isn't JSON; JsonEncode writes those back. The
// parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) return convert(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	private static object convert(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			var table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = convert(p.Value);
			return table;
		case JsonValueKind.Array:
			var list = new ArrayList();
			foreach (JsonElement i in e.EnumerateArray()) list.Add(convert(i));
			return list;
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}

	public static string JsonEncode(object json)
	{
		var sb = new StringBuilder();
		encode(json, sb);
		return sb.ToString();
	}

	private static void encode(object v, StringBuilder sb)
	{
		if (v == null) { sb.Append("null"); return; }
		if (v is string || v is char || v is Enum) { sb.Append(JsonSerializer.Serialize(v.ToString())); return; }
		if (v is bool b) { sb.Append(b ? "true" : "false"); return; }
		if (v is IDictionary d) {
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry en in d) {
				if (!first) sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(en.Key.ToString())).Append(':');
				encode(en.Value, sb);
			}
			sb.Append('}');
			return;
		}
		if (v is IEnumerable list) {
			sb.Append('[');
			bool first = true;
			foreach (object i in list) { if (!first) sb.Append(','); first = false; encode(i, sb); }
			sb.Append(']');
			return;
		}
		if (v is IConvertible c) { sb.Append(c.ToString(CultureInfo.InvariantCulture)); return; }
		sb.Append(JsonSerializer.Serialize(v.ToString()));
	}
}
