/*
 * Mediator that, once registered, looks up the menu screens under MainUI by their child names and
 * leaves only the main menu visible. It turns each notification it lists into one action: showing
 * a screen, playing the menu music or opening the store page. For the not-enough-gold and message
 * popups it also passes along the notification body, which is the GameObject of the sending
 * dialog. LOAD_GAME starts loading the Game scene, saves LocalDB and takes this mediator off the
 * facade.
 */
using UnityEngine;
using IceEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// Routes the menu's notifications to its music and screens, and loads the race.
/// </summary>
public class UIMediator : Mediator
{
    /// <summary>
    /// NAME goes both to the base constructor and to RemoveMediator in the LOAD_GAME case, so both
    /// uses must keep the same string.
    /// </summary>
    public new const string NAME = "UIMediator";

    AudioManager audioManager;

    MainMenu mainMenu;
    HelpDlg helpDlg;
    OptionDlg optionDlg;
    RankDlg rankDlg;
    SelectCarDlg selectCarDlg;
    NotEnoughGoldDlg notEnoughGoldDlg;
    MessageDlg messageDlg;
    ExitDlg exitDlg;
    HandDlg handDlg;
    Loading loading;

    public UIMediator()
        : base(NAME)
    {
    }

    /// <summary>
    /// Each lookup needs the exact path and child name; a missing child makes Find return null, and
    /// the GetComponent call on it then throws.
    /// </summary>
    public override void OnRegister()
    {
        Transform mainUI = GameObject.Find("/UIRoot/Camera/Anchor/MainUI").transform;
        mainMenu = mainUI.Find("MainMenu").GetComponent<MainMenu>();
        helpDlg = mainUI.Find("HelpDlg").GetComponent<HelpDlg>();
        optionDlg = mainUI.Find("OptionDlg").GetComponent<OptionDlg>();
        rankDlg = mainUI.Find("RankDlg").GetComponent<RankDlg>();
        selectCarDlg = mainUI.Find("SelectCarDlg").GetComponent<SelectCarDlg>();
        notEnoughGoldDlg = mainUI.Find("NotEnoughGoldDlg").GetComponent<NotEnoughGoldDlg>();
        messageDlg = mainUI.Find("MessageDlg").GetComponent<MessageDlg>();
        exitDlg = mainUI.Find("ExitDlg").GetComponent<ExitDlg>();
        handDlg = mainUI.Find("HandDlg").GetComponent<HandDlg>();
        loading = mainUI.Find("Loading").GetComponent<Loading>();

        // Only the main menu stays.
        helpDlg.Hide();
        optionDlg.Hide();
        rankDlg.Hide();
        selectCarDlg.Hide();
        notEnoughGoldDlg.RemoveSelf();
        messageDlg.RemoveSelf();
        exitDlg.RemoveSelf();
        handDlg.RemoveSelf();
        loading.RemoveSelf();

        // Kept for PLAY_BGMUSIC, which skips the music while this is null.
        audioManager = AudioManager.Instance;
    }

    /// <summary>
    /// Lists the same eleven names that HandleNotification has cases for; a new case needs its name
    /// added here as well.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
        temp.Add(Notifications.PLAY_BGMUSIC);
        temp.Add(Notifications.SHOW_MAIN);
        temp.Add(Notifications.SHOW_HELP);
        temp.Add(Notifications.SHOW_OPTION);
        temp.Add(Notifications.SHOW_RANK);
        temp.Add(Notifications.SHOW_RATE);
        temp.Add(Notifications.SHOW_SELECT_CAR);
        temp.Add(Notifications.SHOW_NOT_ENOUGH_GOLD);
        temp.Add(Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED);
        temp.Add(Notifications.SHOW_EXIT);
        temp.Add(Notifications.LOAD_GAME);
        return temp;
    }

    public override void HandleNotification(INotification notification)
    {
        // Only the two popup cases read the body; the as casts below give null, not an exception,
        // when the body is not a GameObject.
        object noteBody = notification.Body;
        switch (notification.Name)
        {
            case Notifications.PLAY_BGMUSIC:
                if (audioManager != null)
                    audioManager.PlayMusic(Global.AU_MENU);
                break;
            case Notifications.SHOW_MAIN:
                mainMenu.Show();
                break;
            case Notifications.SHOW_HELP:
                helpDlg.Show();
                break;
            case Notifications.SHOW_OPTION:
                optionDlg.Show();
                break;
            case Notifications.SHOW_RANK:
                rankDlg.Show();
                break;
            case Notifications.SHOW_RATE:
                // Opens the Android store page of Global.APP_ID through the market scheme.
                Application.OpenURL("market://details?id=" + Global.APP_ID);
                break;
            case Notifications.SHOW_SELECT_CAR:
                selectCarDlg.Show();
                break;
            case Notifications.SHOW_NOT_ENOUGH_GOLD:
                notEnoughGoldDlg.Show(noteBody as GameObject);
                break;
            case Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED:
                messageDlg.Show(noteBody as GameObject);
                break;
            case Notifications.SHOW_EXIT:
                exitDlg.Show();
                break;
            case Notifications.LOAD_GAME:
                // Leaving for the race saves progress, then unregisters so later notifications no
                // longer reach this mediator.
                loading.Load("Game");
                LocalDB.save();
                Facade.Instance.RemoveMediator(NAME);
                break;
        }
    }
}
