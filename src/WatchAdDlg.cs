using UnityEngine;
using IceEngine.Patterns;

/// <summary>
/// 看广告继续游戏: after a crash, a watched reward ad puts the bike back on the road; cancel ends
/// the race.
/// </summary>
public class WatchAdDlg : ConfirmDlg
{
    protected override void OnConfirm()
    {
        // Removed before it is added so repeated confirms never subscribe the handler twice.
        RiseSdkListener.GetRewardAdSuccessEvent -= WatchAdSuccess;
        RiseSdkListener.GetRewardAdSuccessEvent += WatchAdSuccess;
        RiseSdk.Instance.ShowRewardAd();
    }

    protected override void OnCancel()
    {
        Hide();
        Facade.Instance.SendNotification(Notifications.GAME_OVER);
    }

    private void WatchAdSuccess(int gold)
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= WatchAdSuccess;
        Hide();
        Facade.Instance.SendNotification(Notifications.WATCH_AD_CONTINUE);
    }
}
