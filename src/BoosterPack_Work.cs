using UnityEngine;

/// <summary>
/// Buys booster packs for the booster pack screen. on_ is the screen's shared busy flag.
/// </summary>
public class BoosterPack_Work : MonoBehaviour
{
	public bool on_;
	public BoosterPackScene boosterPack_;

	// Buys amount characters of the pack. A bought pack takes price from credit, unless a ticket
	// paid; then the screen's counts are redrawn and its buttons given back.
	public void excute(string packId, int amount, int credit, int price, bool useItem)
	{
		ServiceLocator<RpcQueue>.Instance.reliable(
			delegate(object sender)
			{
				WebApiClient client = (WebApiClient)sender;
				client.buyBoosterPack(packId, amount, useItem,
					delegate(object result)
					{
						if (result != null) {
							UserStatus us = Singleton<UserStatus>.Instance;
							if (useItem == false) {
								us.setResourceValue(UserStatus.resourcesCreditKeyName_g, credit - price);
							}
							us.NowCharacterCount += amount;
						}
						boosterPack_.setCreditAndCharacterNum();
						boosterPack_.EnableButtonAll(true);
					});
			});
	}
}
