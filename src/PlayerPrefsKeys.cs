/*
 * Supplies the key strings used with PlayerPrefs: fixed keys for global settings such as cash,
 * sound and music, and per-car keys built from the car's name, lower-cased with the invariant
 * culture, plus a suffix. Cars whose names differ only by case get the same keys.
 */
using UnityEngine;
using LitJson;

public class PlayerPrefsKeys
{
	//
	// Static
	//
	public const string ControlType = "control_type";
	public const string GarageSelectedCar = "garage_selected";
	public const string Cash = "cash";
	public const string Sound = "sound";
	public const string Music = "music";
	public const string TwitterShare = "twitter";
	public const string FacebookShare = "facebook";
	
	//
	// Methods
	//
	private static string CarPrefix( Car car )
	{
		// Return lower-case car name - used frequently!
		return car.Name.ToLowerInvariant();
	}
	
	/// <summary>
	/// A car named "Racer" gives "racer_locked".
	/// </summary>
	public static string CarLocked( Car car )
	{
		return CarPrefix( car ) + "_locked";
	}

	public static string CarSpeedLevel( Car car )
	{
		return CarPrefix( car ) + "_speed";
	}
	
	public static string CarAccelerationLevel( Car car )
	{
		return CarPrefix( car ) + "_acceleration";
	}
	
	public static string CarBrakingLevel( Car car )
	{
		return CarPrefix( car ) + "_braking";
	}
	
	public static string CarHandlingLevel( Car car )
	{
		return CarPrefix( car ) + "_handling";
	}
}
