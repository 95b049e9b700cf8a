/*
 * Plays a looping engine sound whose pitch and volume follow the car's forward speed, plus
 * one-shot crash effects, through two AudioSources made in Start: one on this object for effects
 * and one on a child named Engine. Update eases the engine toward speed-based targets and mutes
 * both sources while sound is off, no GameManager exists or the game is paused.
 */
using UnityEngine;
using GameLogic;

//Audio for car

public class CarAudio : MonoBehaviour{
	#region Variables
	//Audio clips
	public AudioClip Engine;
	
	//Effects
	[Header("Effects")]
	public float EffectsVolume;
	
	//Everything car
	[Header("Engine")]
	public float EngineReactionTime;
	public bool EngineOn;
	public float EngineVolume;
	
	//Car audio variables
	public float EngineMinPitch;
	public float EngineMaxPitch;
	public float EngineMinVolume;
	public float EngineMaxVolume;
	private float enginePitch;
	private float engineVolume;
	
	//Audio sources
	private AudioSource EffectsSource;
	
	private AudioSource EngineSource;
	
	/// <summary>
	/// Its base MaximumSpeed, without upgrades, normalises speed for pitch and volume.
	/// </summary>
	private Car car;
	#endregion
	
	#region Methods
	private void Start(){
		//Setup
		car=GetComponent<Car>();
		
		//Getting effects
		EffectsSource=gameObject.AddComponent<AudioSource>();
		EffectsSource.playOnAwake=false;
		EffectsSource.loop=false;
		EffectsSource.rolloffMode=AudioRolloffMode.Linear;
		EffectsSource.volume=EffectsVolume;
		
		//Adding engine source
		GameObject engineObject=new GameObject("Engine");
		engineObject.transform.parent=transform;
		EngineSource=engineObject.AddComponent<AudioSource>();
		EngineSource.playOnAwake=false;
		EngineSource.loop=true;
		EngineSource.rolloffMode=AudioRolloffMode.Linear;
		
		//Setting it up and playing
		if(EngineOn){
			EngineSource.clip=Engine;
			// Speed ratio is clamped to 0–1, e.g. 15 of 30 m/s with pitch range 0.8–1.6 gives 1.2.
			EngineSource.pitch=Mathf.Lerp(EngineMinPitch,EngineMaxPitch,Mathf.Clamp01(rigidbody.velocity.z/car.MaximumSpeed));
			EngineSource.volume=Mathf.Lerp(EngineMinVolume,EngineMaxVolume,Mathf.Clamp01(rigidbody.velocity.z/car.MaximumSpeed))*EngineVolume;
			EngineSource.Play();
		}
	}
	
	private void Update(){
		if(SoundManager.Instance.On && GameManager.Instance!=null && !GameManager.Instance.Paused){
			//Sliders
			EffectsSource.volume=EffectsVolume;
			
			//Car audio settings
			float newEnginePitch=Mathf.Lerp(EngineMinPitch,EngineMaxPitch,Mathf.Clamp01(rigidbody.velocity.z/car.MaximumSpeed));
			// EngineReactionTime sets how fast pitch and volume follow; a rate times deltaTime
			// above 1 snaps to the target.
			EngineSource.pitch=Mathf.Lerp(EngineSource.pitch,newEnginePitch,EngineReactionTime*Time.deltaTime);
			float newEngineVolume=Mathf.Lerp(EngineMinVolume,EngineMaxVolume,Mathf.Clamp01(rigidbody.velocity.z/car.MaximumSpeed))*EngineVolume;
			EngineSource.volume=Mathf.Lerp(EngineSource.volume,newEngineVolume,EngineReactionTime*Time.deltaTime);
		}else{
			// When sound returns, engine volume eases back up while effects volume is restored at
			// once.
			EngineSource.volume=0;
			EffectsSource.volume=0;
		}
	}
	
	public void PlayCrash(){
		EffectsSource.PlayOneShot(SoundManager.Instance.GetCrash());
	}
	#endregion
}
