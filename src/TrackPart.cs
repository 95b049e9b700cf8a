using UnityEngine;

//Track part, the next part spawns after its length
public class TrackPart : MonoBehaviour{
	#region Variables
	public float Length; //m
	public float LenghtOffset; //m
	#endregion
}
