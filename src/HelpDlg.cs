/*
 * Handles clicks on the help screen by reading the name of the collider UICamera last hit: backBtn
 * sends SHOW_MAIN and hides the screen, and rate sends SHOW_RATE with this object.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// 游戏帮助菜单
/// </summary>
public class HelpDlg : BaseUI
{
    
	void OnClick() {
		IFacade facadeInstance = Facade.Instance;
        //按钮名称
		string btnName = UICamera.lastHit.collider.gameObject.name;
        //返回按钮
		if (btnName.Equals("backBtn"))
        {
			facadeInstance.SendNotification(Notifications.SHOW_MAIN);
			
			Hide();
		}
        //评价按钮
		if (btnName.Equals("rate"))
        {
            facadeInstance.SendNotification(Notifications.SHOW_RATE, gameObject);
		}
	}
}
