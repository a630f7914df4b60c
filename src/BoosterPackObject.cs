using System.Collections;
using UnityEngine;

/// <summary>
/// A booster pack on the booster pack screen: its buy buttons, each on an object named after its
/// pack id; one under "ticketButton" pays with a ticket.
/// </summary>
public class BoosterPackObject : MonoBehaviour
{
	public enum BoosterType {
		Character
	}

	private BoosterType type_;
	private int remain_;
	private Hashtable creditStepCount_;
	private Hashtable receivedGiftExtra_;
	private BoosterPack_Work worker_;

	// remain: the draws left (negative for no limit); creditStepCount: the step each pack is at;
	// receivedGiftExtra: whether a pack's extra gift was received.
	public void setUpBooster(BoosterType type, string remain, Hashtable creditStepCount, Hashtable receivedGiftExtra, BoosterPack_Work worker)
	{
		type_ = type;
		remain_ = int.Parse(remain);
		creditStepCount_ = creditStepCount;
		receivedGiftExtra_ = receivedGiftExtra;
		worker_ = worker;
		setUp();
	}

	// A step price below the pack's first price is a price down; a "giftExtra" badge shows until
	// the extra gift is received.
	public void setUp()
	{
		BoosterPackTableAccessor table = Singleton<BoosterPackTableAccessor>.Instance;
		foreach (BoosterPack_BuyButton button in GetComponentsInChildren<BoosterPack_BuyButton>(true)) {
			string packId = button.name;
			int step = (creditStepCount_[packId] == null) ? 0 : (int)(double)creditStepCount_[packId];
			int price = table.getRecovery(packId, step);
			button.setButton(table.getAmount(packId), price, packId, worker_, remain_,
			                 price < table.getRecovery(packId, 0), type_,
			                 button.transform.parent.name == "ticketButton");
			Transform giftExtra = button.transform.Find("giftExtra");
			if (giftExtra) {
				giftExtra.gameObject.active = !true.Equals(receivedGiftExtra_[packId]);
			}
		}
	}

	public void EnableButtonAll(bool flag)
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true)) {
			button.controlIsEnabled = flag;
		}
	}
}
