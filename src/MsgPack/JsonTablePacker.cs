using System.Collections;
using System.Collections.Generic;
using MessagePack;

namespace MsgPack
{
	/// <summary>
	/// Packs a table (Hashtable, ArrayList, string, double, bool) as MessagePack, and unpacks it
	/// back into the same form; unreadable bytes unpack as null.
	/// </summary>
	public class JsonTablePacker
	{
		public byte[] Pack(Hashtable table)
		{
			return MessagePackSerializer.Serialize<object>(table);
		}

		public object Unpack(byte[] binary)
		{
			try {
				return toTable(MessagePackSerializer.Deserialize<object>(binary));
			} catch (MessagePackSerializationException) {
				return null;
			}
		}

		private static object toTable(object value)
		{
			IDictionary<object, object> dict = value as IDictionary<object, object>;
			if (dict != null) {
				Hashtable table = new Hashtable();
				foreach (KeyValuePair<object, object> pair in dict) {
					table[pair.Key.ToString()] = toTable(pair.Value);
				}
				return table;
			}
			object[] list = value as object[];
			if (list != null) {
				ArrayList array = new ArrayList();
				foreach (object item in list) {
					array.Add(toTable(item));
				}
				return array;
			}
			if (value is string || value is bool || value == null) {
				return value;
			}
			return System.Convert.ToDouble(value);
		}
	}
}
