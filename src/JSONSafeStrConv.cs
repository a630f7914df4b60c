/// <summary>
/// Escapes text for embedding in a JSON string.
/// </summary>
public static class JSONSafeStrConv
{
	public static string conv(string str)
	{
		return str.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
	}
}
