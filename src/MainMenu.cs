/*
 * Runs the title menu. Awake initializes LocalDB and registers UIMediator before Start reads the
 * stored volumes, starts the background music and shows the menu with its buttons tweened in.
 * Button clicks are routed by object name into notifications or RiseSdk calls, and the menu hides
 * when another screen takes over. Escape or Home asks for the exit dialog.
 */
using System.Collections.Generic;
using IceEngine.Utils;
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// Title界面控制器
/// </summary>
public class MainMenu : BaseUI
{
    
    private Global global;
    
    public List<Transform> mainMenuBtns;
    private bool hasReachEnd = false;

    private Transform playBtn;

    // Use this for initialization
    void Awake()
    {
        // LocalDB.Init must run here, before Start reads musicVolume and soundVolume.
        LocalDB.Init();
        Facade.Instance.RegisterMediator(new UIMediator());
    }
    
    void Start()
    {
        if(global == null)
        {
            global = Global.Instance;
        }
        AudioManager.Instance.SetMusicVolume(LocalDB.musicVolume);
        AudioManager.Instance.SetSoundVolume(LocalDB.soundVolume);
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
        if (mainMenuBtns == null)
        {
            Debug.LogError ("mainMenuBtn is null");
        }
        Show ();
    }

    void Update()
    {
        // Both keys are polled each frame, so each press sends one SHOW_EXIT.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            Facade.Instance.SendNotification(Notifications.SHOW_EXIT);
        }
    }

    public void ShowBanner()
    {
        // Shows the "MB" banner from an IceTimer callback rather than immediately.
        IceTimer.Start(5,1,null,()=>{RiseSdk.Instance.ShowBanner("MB");},true);
    }

    public override void Show()
    {
        base.Show();
        ShowBtns();
    }

    public void BtnOnClick(GameObject obj)
    {
        IFacade facadeInstance = Facade.Instance;
        // Matching is on the clicked object's name. "more" and "rate" leave the menu visible, and
        // any other name does nothing.
        switch (obj.name)
        {
            case "play":
                facadeInstance.SendNotification(Notifications.SHOW_SELECT_CAR);
                RiseSdk.Instance.ShowBanner("MB");
                Hide();
                break;
            case "help":
                facadeInstance.SendNotification(Notifications.SHOW_HELP);
                Hide();
                break;
            case "more":
                RiseSdk.Instance.ShowMore();
                break;
            case "rank":
                facadeInstance.SendNotification(Notifications.SHOW_RANK);
                Hide();
                break;
            case "rate":
                facadeInstance.SendNotification(Notifications.SHOW_RATE, gameObject);
                break;
            case "option":
                facadeInstance.SendNotification(Notifications.SHOW_OPTION, gameObject);
                Hide();
                break;
        }
    }

    private void ShowBtns()
    {
        // Each named button slides in over 1 s from the direction set for its name; buttons with
        // other names, "help" among them, are not tweened here.
        foreach (Transform btn in mainMenuBtns)
        {
            if (btn.name == "play")
            {
                ShowBtnsTween(TweenDirection.HorizontalRight,
				              btn, 1f, false);
            }
            else if (btn.name == "more")
            {
                ShowBtnsTween(TweenDirection.VerticalDown,
				              btn, 1f, false);
            }
            else if (btn.name == "rank")
            {
                ShowBtnsTween(TweenDirection.VerticalDown,
				              btn, 1.0f, false); 
            }
            else if (btn.name == "option")
            {
                ShowBtnsTween(TweenDirection.VerticalDown,
				              btn, 1.0f, false);
            }
            else if (btn.name == "title")
            {
                ShowBtnsTween(TweenDirection.HorizontalLeft,
				              btn, 1.0f, false);
            }
        }
    }
    
}
