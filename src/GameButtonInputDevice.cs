/*
 * Finds a sibling GameButtonControl if none is set, then disables itself on its first Update.
 */
using UnityEngine;

public class GameButtonInputDevice : MonoBehaviour
{

    public GameButtonControl input;
    public KeyCode keycode;
    void Start()
    {
        if (this.input == null)
        {
            this.input = this.GetComponent<GameButtonControl>();
        }

    }

    void Update()
    {
        this.enabled = false;
    }

}
