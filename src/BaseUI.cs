using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the screens: Show and Hide switch the screen on and off, ShowBtnsTween slides its parts
/// in and out.
/// </summary>
public class BaseUI : MonoBehaviour
{
    // Distance that puts a part off screen on each side.
    private const float OFF_SCREEN = 1400f;

    // Where each part rests, as first seen.
    private Dictionary<Transform, Vector3> restPositions = new Dictionary<Transform, Vector3>();

    protected virtual bool selfEnabled
    {
        get
        {
            return enabled && gameObject.activeSelf;
        }
        set
        {
            enabled = value;
            gameObject.SetActive(value);
        }
    }

    public virtual void Show()
    {
        selfEnabled = true;
    }

    public virtual void Hide()
    {
        selfEnabled = false;
    }

    /// <summary>
    /// Showing activates the part at once and slides it in from off screen on that side to its
    /// resting place; hiding slides it out, then deactivates it.
    /// </summary>
    public void ShowBtnsTween(TweenDirection direction, Transform trans, float time, bool isHide)
    {
        Vector3 restPos;
        if (!restPositions.TryGetValue(trans, out restPos))
        {
            restPos = trans.position;
            restPositions.Add(trans, restPos);
        }

        Vector3 outPos = restPos;
        switch (direction)
        {
            case TweenDirection.VerticalUp:
                outPos.y += OFF_SCREEN;
                break;
            case TweenDirection.VerticalDown:
                outPos.y -= OFF_SCREEN;
                break;
            case TweenDirection.HorizontalLeft:
                outPos.x -= OFF_SCREEN;
                break;
            case TweenDirection.HorizontalRight:
                outPos.x += OFF_SCREEN;
                break;
        }

        if (isHide)
        {
            Go.to(trans, time, new GoTweenConfig().position(outPos, false)
                  .onComplete(c => trans.gameObject.SetActive(false)));
        }
        else
        {
            trans.gameObject.SetActive(true);
            trans.position = outPos;
            Go.to(trans, time, new GoTweenConfig().position(restPos, false));
        }
    }
}
