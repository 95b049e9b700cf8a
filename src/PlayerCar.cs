/*
 * Turns player input into the Car component's Accelerator, Brakes and Steering each frame. Start
 * picks the control scheme once, forcing Keyboard in the editor or web player and otherwise
 * reading GameInfo's saved choice, then caches the Car. Update dispatches to keyboard, on-screen
 * touch, or touch-plus-tilt handling, and after game over holds full brakes instead. Every input
 * eases toward its target with Lerp.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour 
{
	private const float KeyboardReactionTime = 10.0f;
	private const float TouchReactionTime = 10.0f;
	private const float TiltReactionTime = 40.0f;

	private const float TiltDeadzone = 0.04f;
	private const float TiltMaximum = 0.14f;

	[HideInInspector]
	public PlayerControlType ControlsType;

	private Car car = null;

	private void Start () 
	{
		if (Application.isWebPlayer || Application.isEditor) 
		{
			ControlsType = PlayerControlType.Keyboard;
		} 
		else 
		{
			// Relies on GameInfo.Instance already existing when this Start runs.
			ControlsType = GameInfo.Instance.ControlType;
		}

		car = GetComponent<Car>();
	}
	
	private void Update () 
	{
		if (GameManager.Instance.GameOver)
		{
			car.Accelerator = 0.0f;
			car.Steering = 0.0f;
			car.Brakes = 1.0f;
			return;
		}

		if (ControlsType == PlayerControlType.Keyboard)
		{
			KeyboardControls();
		}
		else if (ControlsType == PlayerControlType.Touch)	
		{
			TouchControls();
		}
		else if (ControlsType == PlayerControlType.Tilt)
		{
			TiltControls();
		}
	}

	private void KeyboardControls ()
	{
		// ACCELERATION.
		if (Input.GetKey (KeyCode.W) || Input.GetKey (KeyCode.UpArrow)) 
		{
			// Lerp clamps its factor to 1, so at 60 fps 10 * deltaTime is about 0.17 and each
			// frame closes roughly a sixth of the gap to the target.
			car.Accelerator = Mathf.Lerp (car.Accelerator, 1.0f, KeyboardReactionTime * Time.deltaTime);
		} 
		else 
		{
			car.Accelerator = Mathf.Lerp (car.Accelerator, 0.0f, KeyboardReactionTime * Time.deltaTime);
		}

		if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow)) 
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 1.0f, KeyboardReactionTime * Time.deltaTime);
		} 
		else
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 0.0f, KeyboardReactionTime * Time.deltaTime);
		}

		// STEERING.
		if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) 
		{
			car.Steering = Mathf.Lerp (car.Steering, -1.0f, KeyboardReactionTime * Time.deltaTime);
		} 

		if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) 
		{
			car.Steering = Mathf.Lerp (car.Steering, 1.0f, KeyboardReactionTime * Time.deltaTime);
		}

		// Steering recentres only when no steering key is held; with both sides held, the left and
		// right eases run one after the other in the same frame.
		if (!Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.LeftArrow) && !Input.GetKey (KeyCode.D) && !Input.GetKey (KeyCode.RightArrow))
		{
			car.Steering = Mathf.Lerp (car.Steering, 0.0f, KeyboardReactionTime * Time.deltaTime);
		}
	}

	private void TouchControls ()
	{
		if (Accelerator.Instance.Pressed) 
		{
			car.Accelerator = Mathf.Lerp (car.Accelerator, 1.0f, TouchReactionTime * Time.deltaTime);
		} 
		else 
		{
			car.Accelerator = Mathf.Lerp (car.Accelerator, 0.0f, TouchReactionTime * Time.deltaTime);
		}

		if (Breaks.Instance.Pressed) 
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 1.0f, TouchReactionTime * Time.deltaTime);
		} 
		else
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 0.0f, TouchReactionTime * Time.deltaTime);
		}

		car.Steering = Mathf.Lerp (car.Steering, Steering.Instance.Value, TiltReactionTime * Time.deltaTime);
	}

	private void TiltControls ()
	{
		if (Accelerator.Instance.Pressed) 
		{
			car.Accelerator = Mathf.Lerp (car.Accelerator, 1.0f, TouchReactionTime * Time.deltaTime);
		} 
		else 
		{
			car.Accelerator = Mathf.Lerp (car.Accelerator, 0.0f, TouchReactionTime * Time.deltaTime);
		}
		
		if (Breaks.Instance.Pressed) 
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 1.0f, TouchReactionTime * Time.deltaTime);
		} 
		else
		{
			car.Brakes = Mathf.Lerp (car.Brakes, 0.0f, TouchReactionTime * Time.deltaTime);
		}

		// Tilt within ±0.04 counts as zero; otherwise it is scaled so 0.14 maps to 1 and squared
		// with its sign kept, e.g. 0.07 gives t 0.5 and a target of 0.25.
		float t = Mathf.Abs(Input.acceleration.x) > TiltDeadzone ? Input.acceleration.x / TiltMaximum : 0.0f;
		car.Steering = Mathf.Lerp (car.Steering, t * t * Mathf.Sign (t), TiltReactionTime * Time.deltaTime);
	}
}
