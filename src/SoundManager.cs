/*
 * Plays click, siren and coin sounds as one-shots through one AudioSource, only while the saved
 * sound setting is on; a missing setting counts as on.
 */
using UnityEngine;

//Menu and game sounds
public class SoundManager : MonoBehaviour{
	#region Variables
	//Audio clips
	public AudioClip Click;
	public AudioClip Siren;
	public AudioClip Coin;
	public AudioClip[] Crashes;
	
	//Audio source
	private AudioSource source;
	
	public static SoundManager Instance;
	#endregion
	
	#region Methods
	//Saved setting, on by default
	public bool On{
		get{
			return PlayerPrefs.GetInt(PlayerPrefsKeys.Sound,1)>0;
		}
	}
	
	private void Awake(){
		Instance=this;
		source=gameObject.AddComponent<AudioSource>();
	}
	
	public void PlayClick(){
		Play(Click);
	}
	
	public void PlaySiren(){
		Play(Siren);
	}
	
	public void PlayCoin(){
		Play(Coin);
	}
	
	private void Play(AudioClip clip){
		if(On){
			source.PlayOneShot(clip);
		}
	}
	
	public AudioClip GetCrash(){
		// Integer Random.Range excludes its maximum, so with two clips the index is 0 or 1. An
		// empty array would fail here.
		return Crashes[Random.Range(0,Crashes.Length)];
	}
	#endregion
}
