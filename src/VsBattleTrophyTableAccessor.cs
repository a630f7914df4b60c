/*
    対人戦トロフィーテーブルアクセッサ
*/
public class VsBattleTrophyTableAccessor : TrophyCommonTableAccessor
{
	//テーブル名
	private const string tableName_g = "vsBattle_trophy";
	private const string tableFilename_g = tableName_g + ".json";

	//コンストラクタ
	public VsBattleTrophyTableAccessor()
	{
		setup();
	}

	//セットアップ
	public void setup()
	{
		// Both the file name and the table name derive from tableName_g.
		reset(tableFilename_g, tableName_g);
	}

	//キーの取得
	public override string getKey(int level)
	{
		// Level 3 gives "vsBattlePoint_003".
		string key = "vsBattlePoint_" + level.ToString("D3");
		return key;
	}
}
