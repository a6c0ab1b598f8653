/*
 * Slides an object left at a random speed while the game runs. Touch events stop and restart the
 * motion, and pause events freeze it. It subscribes to these static events in Start and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;

public class MovingObjectHolder : MonoBehaviour
{

	public float speed = 10.0f;
	float internalSpeed;
	bool paused = false;

	// Use this for initialization
	void Start()
	{
		// Replaces any value set in the inspector with a random speed from 3 to 6.
		speed = Random.Range(3.0f, 6.0f);
		internalSpeed = speed;
		PanelManager.GamePaused += Pause;
		PanelManager.GameUnPaused += UnPause;
		GameInput.TouchUp += StartMove;
		GameInput.TouchDown += StopMove;
	}

	void OnDestroy()
	{
		// Unsubscribing matters because the static events would otherwise keep calling into this
		// destroyed object.
		PanelManager.GamePaused -= Pause;
		PanelManager.GameUnPaused -= UnPause;
		GameInput.TouchUp -= StartMove;
		GameInput.TouchDown -= StopMove;
	}

	public void Pause()
	{
		paused = true;
	}

	public void UnPause()
	{
		paused = false;
	}

	public void StartMove()
	{
		internalSpeed = speed;
	}

	public void StopMove()
	{
		internalSpeed = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (!paused)
		{
			if (internalSpeed > 0)
			{
				Vector3 newPosition = transform.localPosition;
				// Scaling by deltaTime makes the distance frame-rate independent. For example, a
				// speed of 4 over a 0.02 s frame moves the object 0.08 units left.
				newPosition.x += -internalSpeed * Time.deltaTime;
				transform.localPosition = newPosition;

			}
		}

	}
}
