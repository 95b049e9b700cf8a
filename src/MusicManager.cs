using UnityEngine;

//Looping menu music
public class MusicManager : MonoBehaviour{
	#region Variables
	//Audio clips
	public AudioClip Music;
	
	//Audio source
	private AudioSource source;
	
	public static MusicManager Instance;
	#endregion
	
	#region Methods
	//Saved setting, on by default, the music plays while on
	public bool On{
		get{
			return PlayerPrefs.GetInt(PlayerPrefsKeys.Music,1)>0;
		}
		set{
			//Set on every draw, so only a change counts
			if(value==On){
				return;
			}
			PlayerPrefs.SetInt(PlayerPrefsKeys.Music,value?1:0);
			PlayerPrefs.Save();
			if(value){
				source.Play();
			}else{
				source.Stop();
			}
		}
	}
	
	private void Awake(){
		Instance=this;
		source=gameObject.AddComponent<AudioSource>();
		source.clip=Music;
		source.loop=true;
	}
	
	private void Start(){
		if(On){
			source.Play();
		}
	}
	#endregion
}
