/*
    戦略会戦トロフィーテーブルアクセッサ
*/
public class StrategyBattleTrophyTableAccessor : TrophyCommonTableAccessor
{
    //テーブル名
    private const string tableName_g = "strategyBattle_trophy";
    /// <summary>
    /// The file name is the table name plus ".json", and both are passed to the base reset.
    /// </summary>
    private const string tableFilename_g = tableName_g + ".json";

    //コンストラクタ
    public StrategyBattleTrophyTableAccessor()
    {
        setup();
    }

    //セットアップ
    public void setup()
    {
        reset(tableFilename_g, tableName_g);
    }

    //キーの取得
    public override string getKey(int level)
    {
        // D3 pads to at least three digits: level 7 gives "strategyBattlePoint_007", and level
        // 1234 keeps all four digits.
        string key = "strategyBattlePoint_" + level.ToString("D3");
        return key;
    }
}
