/*
 * Holds cross-scene game settings in one persistent instance: the first copy to wake becomes
 * Instance and survives scene loads, and later copies destroy themselves.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour 
{
	public TimeOfDay TimeOfDay;
	public GameType GameType;

	public PlayerControlType ControlType {
		get {
			return controlType;
		}

		// Each assignment also writes to PlayerPrefs and saves at once, so the choice survives
		// restarts.
		set {
			controlType = value;
			PlayerPrefs.SetInt(PlayerPrefsKeys.ControlType, (int)value);
			PlayerPrefs.Save();
		}
	}
	private PlayerControlType controlType;

	public string SelectedCar;

	public static GameInfo Instance;

	public bool ShowGarage = false;

	public int SelectedCarIndex = 0;

	private void Awake ()
	{
		if (Instance != null)
		{
			Destroy (gameObject);
		} 
		else 
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
			// Defaults to Tilt when nothing is saved. Going through the setter writes that value
			// back.
			ControlType = (PlayerControlType)PlayerPrefs.GetInt(PlayerPrefsKeys.ControlType, (int)PlayerControlType.Tilt);
		}
	}
}
