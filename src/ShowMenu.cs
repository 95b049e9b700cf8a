using UnityEngine;

public class ShowMenu : MonoBehaviour
{
	//
	// MonoBehavior
	//
	void Start()
	{
	}
	
	void LateUpdate()
	{
		// The flag is cleared before switching, so the garage opens only once per request.
		if( GameInfo.Instance.ShowGarage )
		{
			// Show the garage on first new activation.
			GameInfo.Instance.ShowGarage = false;
			
			// Switch to the garage cars selected
			MenuCamera.Instance.SwitchToGarage( GameInfo.Instance.SelectedCarIndex );
			// Needs a Menu on this same object.
			GetComponent<Menu>().Activate( "Garage" );
		}
	}
}
