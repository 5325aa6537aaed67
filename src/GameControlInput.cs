/*
 * Shared input state: current value, pressed flag and its maximum.
 */
using UnityEngine;

public class GameControlInput : MonoBehaviour
{

	public float inputValue;

	public bool isPressed;

	public float maxValue = 1;

}
