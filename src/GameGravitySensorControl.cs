/*
 * Maps sideways device tilt onto two inputs, reading the accelerometer every physics step. Tilting
 * right drives rightInput and zeroes leftInput, tilting left does the reverse, and readings within
 * ±0.01 zero both. The pointer handlers set pressed state on the control they are passed.
 */
using UnityEngine;

public class GameGravitySensorControl : GameControlInput
{
    public GameControlInput leftInput;
    public GameControlInput rightInput;
    public float deltaPerSecond = 0.5f;

    public bool simulate = true;

    public void OnPointerDown(GameGravitySensorControl mainInput)
    {
        mainInput.isPressed = true;
        if (!this.simulate)
            mainInput.inputValue = mainInput.maxValue;
    }

    public void OnPointerUp(GameGravitySensorControl mainInput)
    {
        mainInput.isPressed = false;
        if (!this.simulate)
            mainInput.inputValue = 0;
    }

    void FixedUpdate()
    {
        UpdateGravitySensor();
    }

    private void UpdateGravitySensor()
    {
        if (Input.acceleration.x > 0.01)
        {
            // Scaled so a reading equal to maxGravitySensorAngle gives maxValue: with maxValue 1
            // and an angle setting of 0.6, a reading of 0.3 gives 0.5; larger readings are
            // clamped.
            rightInput.inputValue = Input.acceleration.x * 
                                      (rightInput.maxValue 
                                          / Global.Instance.maxGravitySensorAngle);

            if ((rightInput.maxValue > 0 && rightInput.inputValue > rightInput.maxValue)
                    || (rightInput.maxValue < 0 && rightInput.inputValue < rightInput.maxValue))
            {
                rightInput.inputValue = rightInput.maxValue;
            }
            leftInput.inputValue = 0;
        }
        else if (Input.acceleration.x < -0.01)
        {
            // Negated so that a left tilt also gives a positive value before clamping.
            leftInput.inputValue = - Input.acceleration.x * 
                                    (rightInput.maxValue 
                                        / Global.Instance.maxGravitySensorAngle);

            if ((leftInput.maxValue > 0 && leftInput.inputValue > leftInput.maxValue)
                || (leftInput.maxValue < 0 && leftInput.inputValue < leftInput.maxValue))
            {
                leftInput.inputValue = leftInput.maxValue;
            }
            rightInput.inputValue = 0f;
        }
        else
        {
            leftInput.inputValue = 0;
            rightInput.inputValue = 0;
        }

    }
}
