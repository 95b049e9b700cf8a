using UnityEngine;

//Car shadow, prevents shadow from rotating under cars
public class CarShadow : MonoBehaviour{
	#region Variables
	#endregion
	
	#region Methods
	private void Start(){
	}
	
	private void LateUpdate(){
		// Keeping only yaw leaves the shadow flat while the car pitches and rolls.
		transform.rotation=Quaternion.Euler(0,transform.eulerAngles.y,0);
	}
	#endregion
}
