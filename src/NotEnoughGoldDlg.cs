/*
 * Confirming plays a reward ad and hides the dialog; a successful reward adds the gold, saves it
 * and refreshes the car-selection gold display.
 */
using UnityEngine;
using IceEngine.Utils;

/// <summary>
/// 金币不足/解锁已购选手完成解锁请求弹出此对话框
/// </summary>
public  class NotEnoughGoldDlg : ConfirmDlg
{
	protected override void OnConfirm() {
        // Removing before adding keeps a single subscription even if confirm is pressed twice.
        RiseSdkListener.GetRewardAdSuccessEvent -= NEGDGetFreeCoinSuccess;
        RiseSdkListener.GetRewardAdSuccessEvent += NEGDGetFreeCoinSuccess;
        RiseSdk.Instance.ShowRewardAd ();
		Hide();
	}
    public override void Show(GameObject parent = null)
    {
        base.Show(parent);
    }
    private void NEGDGetFreeCoinSuccess(int gold)
    {
        // The handler unsubscribes itself so one ad credits gold once; non-positive amounts are
        // ignored.
        RiseSdkListener.GetRewardAdSuccessEvent -= NEGDGetFreeCoinSuccess;
        if (gold > 0)
        {
            LocalDB.gold += gold;
            LocalDB.save();

            SelectCarDlg.Instance.UpdateSelectCarDlgGold();

            RiseSdk.Instance.Toast("NotEnoughGoldDlg:You have got $" + gold + ".", true);
        }
    }
}
