/*
 * Shows a purchase offer for the current package and, on a successful store purchase, unlocks it.
 * OnEnterPopup fills the name, remaining star count and price from DataContainer's currentPackage.
 * OnClick_buy starts the store purchase, and its callback writes back through the cached data
 * field. Because of that, OnEnterPopup must run before any purchase. Close and escape report false
 * to Scene.ClosePopup, while a successful purchase reports true.
 */
using UnityEngine;
using System;
using PriveLio;

public class IapUnLockPackagePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField]
	private Camera cam;
	[SerializeField]
	private GameObject curtain;

	public tk2dTextMesh nameText;
	public tk2dTextMesh starCount;
	public tk2dTextMesh itemPrice;
	
	private Data.Package data;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		// Cached here because the purchase callback below updates this object and not
		// currentPackage.
		data = DataContainer<Data.Root>.Data.currentPackage;
		
		nameText.text = data.display;

		// unLockTarget is converted to an int and the player's current stars are subtracted, so a
		// target of 30 with 12 stars shows "18".
		starCount.text = string.Format("{0}", Convert.ToInt32(data.unLockTarget) - DataContainer<Data.Root>.Data.StarCount());
		starCount.Commit();
		
		itemPrice.text = ServerPrice.GetItemPrice(data.iap);
		itemPrice.Commit();
	
		TextScaleExt.SetTextScale(itemPrice, 7);
		
	}

	public void OnLeavePopup()
	{
	
	}

	void OnClick_buy()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);

		if (DataContainer<Data.Root>.Data.currentPackage.iap == null)
			return;

		ShopItem item = Context.UncleBill.GetShopItemByID(DataContainer<Data.Root>.Data.currentPackage.iap);
		// The "Loading" lock stays on until the store calls back, whether or not the purchase
		// succeeded.
		Scene.Lock("Loading");
		StoreService.ProcessBuyItem(item, (bool success) =>
		{
			Scene.Unlock();
			// On failure the popup stays open and only the lock is released.
			if (success)
			{
				data.record.isLocked = false;
				data.record.isNewUnlock = true;
				data.SaveContext();

				Scene.ClosePopup("IapUnLockPackagePopup", true);
			}
		});
	}
	
	void OnClick_close()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);

	    Scene.ClosePopup("IapUnLockPackagePopup", false);
	}

	void OnEscape()
	{
	    Scene.ClosePopup("IapUnLockPackagePopup", false);
	}
}
