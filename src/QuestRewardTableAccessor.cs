/*
    クエスト報酬テーブルアクセッサ: the reward table's rows, from quest_reward.json
*/
public class QuestRewardTableAccessor : RewardTableAccessor
{
	public QuestRewardTableAccessor() : base("quest_reward")
	{
	}
}
