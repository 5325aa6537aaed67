/*
 * Turns an on-screen press into a value on mainInput, which defaults to this component. The value
 * ramps from 0 toward maxValue at deltaPerSecond while held and back to 0 when released. Example:
 * maxValue 1 and deltaPerSecond 0.5 take two seconds to reach full.
 */
using UnityEngine;

public class GameButtonControl : GameControlInput
{
    public GameControlInput mainInput;
    public float deltaPerSecond = 0.5f;
    public bool simulate = true;

    public void OnPointerDown()
    {
        this.mainInput.isPressed = true;
        // Without simulation the value jumps straight to the limit, and Update keeps it there
        // while pressed.
        if (!this.simulate)
            this.mainInput.inputValue = this.mainInput.maxValue;
    }

    public void OnPointerUp()
    {
        this.mainInput.isPressed = false;
        if (!this.simulate)
            this.mainInput.inputValue = 0;
    }

    void Start()
    {
        if (this.mainInput == null)
        {
            this.mainInput = this;
        }
    }

    void Update()
    {
        if (this.mainInput.isPressed)
        {
            // The sign of maxValue sets the ramp direction, so negative limits work too.
            this.mainInput.inputValue += Mathf.Sign(this.mainInput.maxValue) * this.deltaPerSecond * Time.deltaTime;
            if ((this.mainInput.maxValue > 0 && this.mainInput.inputValue > this.mainInput.maxValue)
                    || (this.mainInput.maxValue < 0 && this.mainInput.inputValue < this.mainInput.maxValue))
            {
                this.mainInput.inputValue = this.mainInput.maxValue;
            }
        }
        else
        {
            this.mainInput.inputValue -= Mathf.Sign(this.mainInput.maxValue) * this.deltaPerSecond * Time.deltaTime;
            if ((this.mainInput.maxValue > 0 && this.mainInput.inputValue < 0)
                    || (this.mainInput.maxValue < 0 && this.mainInput.inputValue > 0))
            {
                this.mainInput.inputValue = 0;
            }
        }
    }
}
