using System.Collections;

/// <summary>
/// Reads typed values from a decoded JSON object; a null object reads as empty.
/// </summary>
public class HashAccessor
{
	private Hashtable hash_;

	public HashAccessor(Hashtable hash)
	{
		hash_ = (hash != null) ? hash : new Hashtable();
	}

	public Hashtable getHash(string key)
	{
		return hash_[key] as Hashtable;
	}

	// JSON numbers are doubles; a missing value reads as 0.
	public int getInt(string key)
	{
		object value = hash_[key];
		return (value == null) ? 0 : (int)System.Convert.ToDouble(value);
	}

	public string getString(string key)
	{
		return hash_[key] as string;
	}
}
