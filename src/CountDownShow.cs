/*
 * Runs the pre-race countdown. Show hides every digit object in nums, resets the index and raises
 * startCountDown. Update then starts one digit at a time through ShowNum while the game is not
 * paused. Each digit's tween chain hides the digit, advances the index and raises the flag again,
 * so the next Update starts the next digit. After the last digit the start sound stops and Hide
 * sends START_GAME.
 */
using System.Collections.Generic;
using IceEngine.Utils;
using IceEngine.Patterns;
using IceEngine.Interfaces;
using UnityEngine;

public class CountDownShow : BasePopupUI
{
    private int idxNum;
    public List<GameObject> nums;

    /// <summary>
    /// Gate between digits: it is cleared as soon as a digit starts and raised again only when that
    /// digit's fade ends, so Update never runs two digits at once.
    /// </summary>
    private bool startCountDown;
    static bool isSavedOriginalPos = false;
    public override void Show()
    {
        base.Show();

        if(!isSavedOriginalPos)
        {
            isSavedOriginalPos = true;
        }

        //初始化
        foreach (GameObject num in nums)
        {
            num.SetActive(false);
        } 
        idxNum = 0;
        startCountDown = true; 
        enabled = true;
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_START);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        this.enabled = false;
        Facade.Instance.SendNotification(Notifications.START_GAME);
    }

    void Update()
    {
        if (!parentEnabled)
        {
            parentEnabled = true;
        }
        if(!Global.m_gamePause&&startCountDown)
        {
            ShowNum();
        }
    }

    void ShowNum()
    {
        startCountDown = false;
        // nums must hold at least one object, because idxNum starts at 0 and is used as an index
        // before any count check.
        nums[idxNum].SetActive(true);

        Transform trans = nums[idxNum].transform;
        Vector3 pos = trans.position;
        UISprite sp = trans.GetComponent<UISprite>();
        sp.alpha = 1;
        // Each digit takes about 0.9 s: a 0.6 s position tween, then a 0.3 s fade of alpha to 0.
        // With three digits, Hide runs after roughly 2.7 s plus any paused frames between digits.
        Go.to(trans, 0.6f, new GoTweenConfig()
                .position(pos,false)
                .setEaseType(GoEaseType.BounceOut)
                .onComplete(c =>
                {//完成后消失
                    Go.to(sp, 0.3f, new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(
                        cc => { 
                            trans.gameObject.SetActive(false);

                            startCountDown = true; 
                            idxNum++;
                            //最后一个数字
                            if (idxNum >= nums.Count)
                            {
                                startCountDown = false;
                                Facade.Instance.SendNotification(Notifications.STOP_SOUND, Global.AU_START);
                                Hide();
                            }

                        }
                    ));
                }
                )
                );
    }
}
