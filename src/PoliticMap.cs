using UnityEngine;

/// <summary>
/// The politic map: its grid and its setting table.
/// </summary>
public class PoliticMap : MonoBehaviour
{
	public int gridActiveH_;

	private Pbsm1SettingTableAccessor pbsm1SettingTable_;

	void Awake()
	{
		pbsm1SettingTable_ = new Pbsm1SettingTableAccessor();
	}

	public Pbsm1SettingTableAccessor GetPbsm1SettingTableAccessor {
		get { return pbsm1SettingTable_; }
	}
}
