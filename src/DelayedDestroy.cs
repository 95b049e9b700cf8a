/*
 * Destroys its own game object Delay seconds after Start, via a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayedDestroy : MonoBehaviour 
{
	public float Delay;

	private void Start () 
	{
		StartCoroutine (Destroy ());
	}

	private IEnumerator Destroy ()
	{
		yield return new WaitForSeconds (Delay);
		Destroy (gameObject);
	}
}
