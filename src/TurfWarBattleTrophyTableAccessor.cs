/*
    陣取戦トロフィーテーブルアクセッサ
*/
public class TurfWarBattleTrophyTableAccessor : TrophyCommonTableAccessor
{
    //テーブル名
    private const string tableName_g = "turfWarBattle_trophy";
    private const string tableFilename_g = tableName_g + ".json";

    //コンストラクタ
    public TurfWarBattleTrophyTableAccessor()
    {
        setup();
    }

    //セットアップ
    public void setup()
    {
        // This setup hides the empty base one: the base constructor runs first, then this
        // constructor loads the table.
        reset(tableFilename_g, tableName_g);
    }

    //キーの取得
    public override string getKey(int level)
    {
        // Level 42 gives "turfWarBattlePoint_042"; D3 never truncates longer numbers.
        string key = "turfWarBattlePoint_" + level.ToString("D3");
        return key;
    }
}
