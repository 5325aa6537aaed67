/*
 * Settings dialog. Awake disables Update and caches three sliders found by path. Show copies the
 * stored gravity-sensor factor and volumes from LocalDB into the sliders and applies the volumes.
 * Each slider callback writes its value back to LocalDB, and volume changes take effect at once.
 * The back button picks which screen to return to from the dialog's parent name.
 */
using UnityEngine;
using IceEngine.Utils;
using IceEngine.Interfaces;
using IceEngine.Patterns;

/// <summary>
/// 设置菜单
/// </summary>
public  class OptionDlg : BaseUI
{
    private AudioManager audioManager;
    
    UISlider gravitySensorSlider;
    
    UISlider musicVolumeSlider;
    
    UISlider soundVolumeSlider;
	
    void Update()
    {
    }

    void Awake()
    {
        enabled = false;
        // These child paths must exist exactly as written under this object, or the lookups fail.
        gravitySensorSlider = transform.Find("DragPanel/ItemLayer/GravitySensor").GetComponent<UISlider>();
        musicVolumeSlider = transform.Find("DragPanel/ItemLayer/MusicVolume").GetComponent<UISlider>();
        soundVolumeSlider = transform.Find("DragPanel/ItemLayer/SoundVolume").GetComponent<UISlider>();

        audioManager = AudioManager.Instance;
    }

    /// <summary>
    /// Reports and sets visibility through the GameObject's active state.
    /// </summary>
    protected override bool selfEnabled
    {
        get 
        {
            return gameObject.activeSelf;
        }
        set 
        {
            gameObject.SetActive(value);
        }
    }

    public override void Show()
    {
        base.Show();

        gravitySensorSlider.value = LocalDB.gravitySensor;
       
        //背景音乐
        musicVolumeSlider.value = LocalDB.musicVolume;

        audioManager.SetMusicVolume(LocalDB.musicVolume);
       //音效
        soundVolumeSlider.value = LocalDB.soundVolume;
        audioManager.SetSoundVolume(LocalDB.soundVolume);
    }
    public void BtnOnClick(GameObject obj)
    {
        IFacade facadeInstance = Facade.Instance;
        switch (obj.name)
        {
            // A parent named MainUI returns to the title menu. GameDlg returns to game over or to
            // the pause menu, depending on Game's state. Under any other parent the dialog just
            // hides.
            case "backBtn":
                //来自主菜单，则显示主菜单 
                if (transform.parent.name == "MainUI")
                {
                    facadeInstance.SendNotification(Notifications.SHOW_MAIN);
                }
                //来自游戏，则显示游戏暂停菜单
                if (transform.parent.name == "GameDlg")
                {
                    if (Game.Instance.NowGameState == Game.GameState.Over)
                    {
                        facadeInstance.SendNotification(Notifications.GAME_OVER);
                    }
                    else
                    {
                        facadeInstance.SendNotification(Notifications.PAUSE_GAME);
                    }
                }
                Hide();
                break;
            case "rate":
                facadeInstance.SendNotification(Notifications.SHOW_RATE, gameObject);
                break;
        }
    }

    //设置重力感应器系数
    public void OnSliderChangeGravitySensor()
    {
        // Only the stored factor changes; nothing is applied here.
        float gravitySensor = gravitySensorSlider.value;
        LocalDB.gravitySensor = gravitySensor;
    }

    //设置背景音乐
    public void OnSliderChangeMusicVolume()
    {
        float musicVolume = musicVolumeSlider.value;
        LocalDB.musicVolume = musicVolume;
        audioManager.SetMusicVolume(musicVolume);
    }

    //设置音效
    public void OnSliderChangeSoundVolume()
    {

        IFacade facadeInstance = Facade.Instance;
        float soundVolume = soundVolumeSlider.value;
        LocalDB.soundVolume = soundVolume;
        audioManager.SetSoundVolume(soundVolume);
        // Only the sound slider also broadcasts CHANGE_SOUNDVOLUME after applying the new level.
        facadeInstance.SendNotification(Notifications.CHANGE_SOUNDVOLUME);
    }

}
