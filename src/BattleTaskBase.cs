/*
 * Named task base class whose update method subclasses can override.
 */
using UnityEngine;

public class BattleTaskBase
{

	private string name;
	public BattleTaskBase (string name)
	{
		this.name = name;

	}

	public void createDebugGameObj ()
	{
	}

	/// <summary>
	/// Returns true unless a subclass overrides it.
	/// </summary>
	public virtual bool update ()
	{
		return true;
	}

	public string getName ()
	{
		return name;
	}
}
