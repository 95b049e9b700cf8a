/*
 * Keeps the marker bobbing over Target and removes it once Target is destroyed.
 */
using UnityEngine;

public class RobberMark : MonoBehaviour 
{
	public Car Target;

	public static RobberMark Instance;

	private void Awake ()
	{
		Instance = this;
	}

	private void Start () 
	{
	
	}

	private void Update () 
	{
		if (Target == null)
		{
			Destroy (gameObject);
			return;
		}

		// Bobs between 3.3 and 3.9 units up, about once a second.
		transform.position = Target.transform.position + Vector3.up * (3.6f + 0.3f * Mathf.Sin (Time.time * 6.0f));
	}
}
