/*
 * Keeps the player's status in memory: entry, level, character counts and resource amounts keyed
 * by name, such as credit.
 */
using System.Collections;

/// <summary>
/// The logged-in player's cached status: entry, resources, character counts and level.
/// </summary>
public class UserStatus
{
	public const string resourcesCreditKeyName_g = "credit";

	private readonly Hashtable resources_ = new Hashtable();
	private readonly UserEntry entry_ = new UserEntry();

	public UserEntry Entry {
		get { return entry_; }
	}

	public int NowCharacterCount { get; set; }
	public int MaxCharacterCount { get; set; }
	public int Level { get; set; }

	public int getLevelValue()
	{
		return Level;
	}

	public int getResourceValue(string key)
	{
		object value = resources_[key];
		// A key never set reads as 0; setResourceValue stores only boxed ints, so the cast holds.
		return (value == null) ? 0 : (int)value;
	}

	public void setResourceValue(string key, int value)
	{
		resources_[key] = value;
	}
}
