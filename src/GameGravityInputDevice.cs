/*
 * Finds a sibling GameGravitySensorControl when unset, then disables itself on its first Update.
 */
using UnityEngine;

public class GameGravityInputDevice : MonoBehaviour
{

	public GameGravitySensorControl input;
	public KeyCode keycode;

	void Start()
	{
		if (this.input == null)
		{
			this.input = this.GetComponent<GameGravitySensorControl>();
		}
		
	}

	void Update()
	{
		this.enabled = false;
	}
	
}
