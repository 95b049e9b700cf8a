/*
 * Drives a non-player car that starts at full speed, brakes for cars ahead, keeps its speed
 * between half and full maximum, and sometimes changes lane. Hitting certain layers marks it
 * crashed for good. Update and the Turn coroutine share the turning flag, which lets the car
 * ignore traffic ahead and blocks a second turn from starting.
 */
using UnityEngine;
using System.Collections;

public class TrafficCar : MonoBehaviour 
{
	private Car car = null;
	private bool crashed = false;
	private bool turning = false;
	private bool lastClose = false;
	private bool close = false;

	private bool carInFront = false;

	private void Start () 
	{
		// CACHE.
		car = GetComponent<Car>();

		car.Accelerator = 0.0f;
		// Velocity is set directly so the car enters at its maximum speed instead of accelerating
		// from rest.
		rigidbody.velocity = Vector3.forward * car.MaximumSpeed * car.Direction;
	}
	
	private void Update () 
	{
		if (GameManager.Instance.GameOver)
		{
			car.Accelerator = 0.0f;
			car.Brakes = 1;
			car.Steering = 0.0f;

			return;
		}

		if (crashed)
		{
			if (Mathf.Abs(rigidbody.velocity.z) > 10.0f)
			{
				car.Brakes = 1.0f;
			}
			else
			{
				car.Brakes = 0.0f;
			}

			car.Accelerator = 0.0f;
			car.Steering = 0.0f;

			return;
		}

		carInFront = Physics.CapsuleCast(transform.position - Vector3.forward * car.Model.collider.bounds.extents.z, transform.position + Vector3.forward * car.Model.collider.bounds.extents.z, car.Model.collider.bounds.extents.x, Vector3.forward * car.Direction, 30.0f, 768);

		if (carInFront && !turning)
		{
			car.Accelerator = 0;
			car.Brakes = Mathf.Lerp(car.Brakes, 1.0f, 10 * Time.deltaTime);
			car.Steering = 0.0f;

			return;
		}
		else
		{
			car.Brakes = 0.0f;

			// With MaximumSpeed 30, throttle cuts above 30 and returns below 15, so the car cycles
			// inside that band.
			if (car.Accelerator > 0 && car.AbsoluteSpeed > car.MaximumSpeed)
			{
				car.Accelerator = 0.0f;
			}

			if (car.Accelerator <= 0 && car.AbsoluteSpeed < car.MaximumSpeed / 2.0f)
			{
				car.Accelerator = 1.0f;
			}
		}

		lastClose = close;
		// Close is also true for cars behind the player, since the difference goes negative; the
		// turn roll happens only on the frame close flips from false to true.
		close = transform.position.z - Car.PlayerInstance.transform.position.z < 55.0f;

		if (!lastClose && close && Random.value < 0.2f && !turning && !car.ReverseDirection)
		{
			StartCoroutine (Turn());
		}
	}

	private void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.layer == 8 || collision.gameObject.layer == 10 || collision.gameObject.layer == 9)
		{
			crashed = true;
			car.Durability = 0.0f;
		}
	}

	private IEnumerator Turn ()
	{
		turning = true;

		float side = Random.value > 0.5f ? 1.0f : -1.0f;
		int lane = Track.Instance.GetCarLane (car);

		if (GameInfo.Instance.GameType == GameType.TwoWay)
		{
			// With LaneNumber 4 these are lanes 1 and 2, with 5 lanes 2 and 3; on two-way roads
			// both are forced to side 1.
			if (lane == Mathf.CeilToInt(Track.Instance.LaneNumber / 2.0f - 1.0f) || lane == Mathf.CeilToInt(Track.Instance.LaneNumber / 2.0f))
			{
				side = 1.0f;
			}
		}

		if (GameInfo.Instance.GameType == GameType.Highway || GameInfo.Instance.GameType == GameType.OneOnOne)
		{
			if (lane == Mathf.CeilToInt(Track.Instance.LaneNumber / 2.0f - 1.0f))
			{
				side = -1.0f;
			}
			
			if (lane == Mathf.CeilToInt(Track.Instance.LaneNumber / 2.0f))
			{
				side = 1.0f;
			}
		}
		
		// Checks the adjacent lane from 2 units behind to 15 units ahead of the car's ends; if it
		// is occupied, the turn is abandoned.
		bool hit = Physics.CheckCapsule(transform.position + (Track.Instance.LaneLineWidth + Track.Instance.LaneWidth) * Vector3.right * side - Vector3.forward * (2.0f + car.Model.collider.bounds.extents.z), transform.position + (Track.Instance.LaneLineWidth + Track.Instance.LaneWidth) * Vector3.right * side + Vector3.forward * (15.0f + car.Model.collider.bounds.extents.z), car.Model.collider.bounds.extents.x, 1536);

		if (hit)
		{
			turning = false;
			yield break;
		}

		float starting = transform.position.x;
		float next = starting + (Track.Instance.LaneWidth + Track.Instance.LaneLineWidth) * side;

		while (Mathf.Abs(transform.position.x - next) > 0.05f)
		{
			if (crashed || GameManager.Instance.GameOver)
			{
				turning = false;
				yield break;
			}

			// Steering eases off as the lane nears: with a lane step of 4 and 2 left, strength is
			// 0.5.
			float strength = Mathf.Clamp01 (Mathf.Abs(transform.position.x - next) / (Track.Instance.LaneWidth + Track.Instance.LaneLineWidth));

			car.Steering = strength * side;
			car.Accelerator = 1.0f;
			car.Brakes = 0.0f;
			
			yield return new WaitForEndOfFrame();
		}

		car.Steering = 0.0f;
		turning = false;
	}
}
