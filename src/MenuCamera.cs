using UnityEngine;

public class MenuCamera : MonoBehaviour
{
	//
	// Variables
	//
	public Transform[] GarageCars;
	public Vector3 Offset;
	
	public static MenuCamera Instance;
	
	//
	// MonoBehavior
	//
	void Awake()
	{
		Instance = this;
	}
	
	//
	// Methods
	//
	public void SwitchToGarage( int index )
	{
		// Move to the garage car of that index.
		transform.position = GarageCars[ index ].position + Offset;
	}
}
