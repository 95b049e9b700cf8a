/*
 * Drives one car by turning the 0–1 Accelerator and Brakes values and the −1–1 Steering value into
 * Rigidbody forces along world z (travel) and x (sideways) in FixedUpdate, while Update only tilts
 * the child Model for yaw, roll and pitch. Start attaches a controller component by control type,
 * and reads upgrade levels from PlayerPrefs that add per-level increments to base speed,
 * acceleration, handling and braking. Static instances let other scripts find the player, opponent
 * and robber cars. Only the player car turns collisions into durability loss by impact speed, and
 * zero durability ends the game through GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogic;

//Basic car script

public class Car : MonoBehaviour{
	#region Variables
	#region Basic Info
	[Header("Basic Info")]
	//Index, Name
	public int Index;
	public string Name;
	#endregion

	#region Physics Properties
	[Header("Physics Properties")]
	//Tires
	public GameObject[] Tires;
	/// <summary>
	/// Half the height of the first tire's render bounds, set in Start; FixedUpdate divides by it
	/// to turn forward speed into wheel spin, so Tires needs at least one element.
	/// </summary>
	private float TireRadius;
	
	//Lights
	public GameObject[] BrakeLights;
	public GameObject LeftTurnLight;
	public GameObject RightTurnLight;
	public float TurnLightFrequency;
	
	//Engine
	public GameObject EngineParticles;
	/// <summary>
	/// Emission rate the engine particle system had at Start; Update scales it down by remaining
	/// durability.
	/// </summary>
	private float EngineParticlesMaxEmissionRate;
	
	//Siren
	public GameObject[] Siren;
	public float SirenFrequency;
	public float SirenRange;
	
	//Constants
	public bool Immovable;
	/// <summary>
	/// Mass, Drag and AngularDrag are copied onto the Rigidbody only in Start, so this script does
	/// not apply later changes to them.
	/// </summary>
	public float Mass; //kg
	public float Drag; //nd,
	/// <summary>
	/// Share of sideways velocity removed each physics step, plus SteeringDragPerUpgrade per
	/// handling level; e.g. 0.1 removes a tenth of x speed every FixedUpdate.
	/// </summary>
	public float SteeringDrag; //nd,
	public float SteeringDragPerUpgrade; //nd,
	public float AngularDrag; //nd
	#endregion

	#region Damage properties
	[Header("Damage properties")]
	public int NoDamageSpeed;
	public int MinorDamage;
	public float MinorDamageSpeed;
	public int SmallDamage;
	public float SmallDamageSpeed;
	public int MediumDamage;
	public float MediumDamageSpeed;
	public int BigDamage;
	public int BigDamageSpeed;
	
	//Durability
	[Header("Driving Properties")]
	[Tooltip("How much beating can a car take.")]
	public float MaxDurability; //hp
	[HideInInspector]
	public float Durability;
	[HideInInspector]
	public bool Immortal;
	#endregion

	#region Advanced info
	//Signaler
	[HideInInspector]
	public bool IsPlayer;
	[HideInInspector]
	public bool IsOpponent;
	
	//Graphics direction
	[HideInInspector]
	public bool ReverseDirection;

	//Other
	public bool IsRobber;
	/// <summary>
	/// Every MeshRenderer under the car, gathered in Awake so Flash can toggle them.
	/// </summary>
	private Renderer[] renderers;
	#endregion
	
	#region Driving Properties
	//Speed
	[Tooltip("Hard speed limit.")]
	public float MaximumSpeed; //m/s
	[Tooltip("How much does the speed change with each upgrade.")]
	public float MaximumSpeedPerUpgrade; //m/s
	[Tooltip("Minimum speed to apply breaks.")]
	public float MinimumBreakingSpeed; //m/s

	//Acceleration
	[Tooltip("The amount of force the accelerator applies.")]
	public float AccelerationForce; //N =Mass*g/100*0.9
	[Tooltip("How much does the acceleration change with each upgrade.")]
	public float AccelerationForcePerUpgrade; //N =Mass*g/100*0.9
	[Tooltip("How much does pitch change when accelerating.")]
	public float AccelerationPitchChange; //deg
	[Tooltip("How fast does pitch change when accelerating.")]
	public float AccelerationPitchChangeTime; //nd
	
	//Breaking
	[Tooltip("The amount of force the breaks apply.")]
	public float BreakingForce; //N =Mass*g/100
	[Tooltip("How much does the braking force change with each upgrade.")]
	public float BreakingForcePerUpgrade; //N =Mass*g/100
	[Tooltip("How much does pitch change when breaking.")]
	public float BreakingPitchChange; //deg
	[Tooltip("How fast does pitch change when breaking.")]
	public float BreakingPitchChangeTime;

	//Steering
	[Tooltip("The amount of force steering applies")]
	public float SteeringForce; //N =Mass*turn radius*turn speed^2/100
	[Tooltip("How much does the steering force change per upgrade.")]
	public float SteeringForcePerUpgrade; //N =Mass*turn radius*turn speed^2/100
	[Tooltip("At how much speed does the car accelerate the fastest.")]
	public float MaximumSteeringSpeed; //m/s
	
	//Animation
	[Tooltip("How much does yaw change when steering.")]
	public float SteeringYawChange; //deg
	[Tooltip("How fast does yaw change when steering.")]
	public float SteeringYawChangeTime; //nd
	[Tooltip("How much does roll change when steering.")]
	public float SteeringRollChange; //deg
	[Tooltip("How fast does roll change when steering.")]
	public float SteeringRollChangeTime; //nd
	[Tooltip("How much does the car wobble.")]
	public float CarWobbleStrenght; //gn
	/// <summary>
	/// Advances by a random one to five frame times each Update, so the sine wobble in FixedUpdate
	/// drifts irregularly.
	/// </summary>
	private float carWobbleTime;
	#endregion
	
	#region Control and Shop
	//Control
	public CarControlType Control;

	//States
	[Header("Shop Info")]
	public bool Locked;
	public int Cost;
	[HideInInspector]
	public int SpeedLevel;
	[HideInInspector]
	public int AccelerationLevel;
	[HideInInspector]
	public int HandlingLevel;
	[HideInInspector]
	public int BrakesLevel;
	#endregion
	
	#region Control Interface
	[Header("Control Interface")]
	[Tooltip("Acceleration power.")]
	[Range(0,1)]
	public float Accelerator;
	[Tooltip("Braking power.")]
	[Range(0,1)]
	public float Brakes; //0 – 1
	[Tooltip("Steering power.")]
	[Range(-1,1)]
	public float Steering; //-1 – 1
	
	public bool SirenEnabled;
	/// <summary>
	/// Counts down in Update and SirenEnabled is true while it stays above zero, so the siren is
	/// turned on by setting seconds here; a direct write to SirenEnabled is overwritten next frame,
	/// and immovable cars never count down.
	/// </summary>
	public float SirenTimer;
	#endregion
	
	#region Global variables
	//Graphs
	[Tooltip("Speed graph in garage.")]
	[Range(1,5)]
	public int SpeedGraph=1;
	[Range(1,5)]
	[Tooltip("Acceleration graph in garage.")]
	public int AccelerationGraph=1;
	[Tooltip("Handling graph in garage.")]
	[Range(1,5)]
	public int HandlingGraph=1;
	[Range(1,5)]
	[Tooltip("Brakes graph in garage.")]
	public int BrakesGraph=1;
	#endregion
	
	#region Global variables
	/// <summary>
	/// Start assigns the player and opponent references, and a later car of the same type replaces
	/// the earlier one; RobberInstance is not assigned in this class.
	/// </summary>
	public static Car PlayerInstance;
	public static Car OpponentInstance;
	public static Car RobberInstance;
	[HideInInspector]
	public GameObject Model;
	[HideInInspector]
	public CarAudio Audio;
	[HideInInspector]
	public List<Car> CollidedCars=new List<Car>();
	#endregion
	#endregion
	
	#region Methods	
	//Directions
	public float Direction{
		get{
			return ReverseDirection?-1:1;
		}
	}
	
	//Direction freindly speed
	public float Speed{
		get{
			return rigidbody.velocity.z;
		}
	}
	public float AbsoluteSpeed{
		get{
			// Speed along the car's own travel direction, e.g. a reversed car at velocity.z −10
			// reads 10.
			return rigidbody.velocity.z * Direction;
		}
	}
	
	public float AngleOffset{
		get{
			return ReverseDirection?180:0;
		}
	}
	
	/// <summary>
	/// Runs before any Start, so Model and Audio are ready when other components start; a child
	/// named Model must exist or the lookup throws.
	/// </summary>
	private void Awake () {
        renderers = GetComponentsInChildren<MeshRenderer>();
        Model = transform.FindChild("Model").gameObject;
		Audio = GetComponent<CarAudio>();
    }
	
	private void Start () {
		//Physics
		rigidbody.mass=Mass;
		rigidbody.drag=Drag;
		rigidbody.angularDrag=AngularDrag;
		
		//Control
		if(Control==CarControlType.Player){
			gameObject.AddComponent<PlayerCar>();
			PlayerInstance=this;
		}else if(Control==CarControlType.Traffic){
			gameObject.AddComponent<TrafficCar>();
		}else if(Control==CarControlType.Menu){}else if(Control==CarControlType.Opponent){
			gameObject.AddComponent<OpponentCar>();
			OpponentInstance=this;
		}
		
		//States
		Locked=PlayerPrefs.GetInt(PlayerPrefsKeys.CarLocked(this),1)>0 && Index>0;
		SpeedLevel=PlayerPrefs.GetInt(PlayerPrefsKeys.CarSpeedLevel(this),0);
		AccelerationLevel=PlayerPrefs.GetInt(PlayerPrefsKeys.CarAccelerationLevel(this),0);
		HandlingLevel=PlayerPrefs.GetInt(PlayerPrefsKeys.CarHandlingLevel(this),0);
		BrakesLevel=PlayerPrefs.GetInt(PlayerPrefsKeys.CarBrakingLevel(this),0);
		
		//Visuals
		TireRadius=Tires[0].renderer.bounds.extents.y;
		Durability=MaxDurability;
		
		//Auto signal
		if(Control!=CarControlType.Player){
			Immortal=true;
		}

		if(Control==CarControlType.Player){
			IsPlayer=true;
		}
		
		if(Control==CarControlType.Opponent){
			IsOpponent=true;
		}
		
		//Direction
		if(ReverseDirection){
			// Only the model turns; the root keeps its rotation because all forces use world axes
			// with Direction flipping their sign.
			Model.transform.localEulerAngles=new Vector3(Model.transform.localEulerAngles.x,180,Model.transform.localEulerAngles.z);
		}
		
		//Particles
		if(EngineParticles!=null){
			EngineParticlesMaxEmissionRate=EngineParticles.particleSystem.emissionRate;
		}
	}
	
	private void Update(){
		//Engine particles
		if(EngineParticles!=null){
			// Emission rises as durability falls, e.g. half durability with a Start rate of 80
			// gives 40.
			EngineParticles.particleSystem.emissionRate=(1-Durability/MaxDurability)*EngineParticlesMaxEmissionRate;
		}
		
		//Stationary check
		if(Immovable){
			// Immovable cars skip the siren countdown and all model animation; FixedUpdate zeroes
			// their velocity separately.
			return;
		}
		
		//Siren timer
		SirenTimer-=Time.deltaTime;
		SirenEnabled=SirenTimer>0;
		
		//Animate steering yaw
		{
			// Target yaw is the facing offset plus a speed-scaled lean, e.g. Steering 1,
			// SteeringYawChange 10 at half MaximumSteeringSpeed gives 5 degrees, or 175 for a
			// reversed car since Direction flips the lean.
			float angle=AngleOffset+Steering*SteeringYawChange*Mathf.Clamp01(AbsoluteSpeed/MaximumSteeringSpeed)*Direction;
			// LerpAngle handles the 360-degree wrap and clamps its rate, so a rate times deltaTime
			// above 1 snaps straight to the target.
			float newAngleY=Mathf.LerpAngle(Model.transform.localEulerAngles.y,angle,SteeringYawChangeTime*Time.deltaTime);
			Model.transform.localEulerAngles=new Vector3(Model.transform.localEulerAngles.x,newAngleY,Model.transform.localEulerAngles.z);
		}
		
		//Animate steering roll
		{
			float angle=Steering*SteeringRollChange*Mathf.Clamp01(AbsoluteSpeed/MaximumSteeringSpeed)*Direction;
			float newAngleZ=Mathf.LerpAngle(Model.transform.localEulerAngles.z,angle,SteeringRollChangeTime*Time.deltaTime);
			Model.transform.localEulerAngles=new Vector3(Model.transform.localEulerAngles.x,Model.transform.localEulerAngles.y,newAngleZ);
		}
		
		//Animate Braking and Acceleration pitch
		//If Braking
		if(Brakes>0.5f && AbsoluteSpeed>MinimumBreakingSpeed){
			float newAngleX=Mathf.LerpAngle(Model.transform.localEulerAngles.x,BreakingPitchChange,BreakingPitchChangeTime*Time.deltaTime);
			Model.transform.localEulerAngles=new Vector3(newAngleX,Model.transform.localEulerAngles.y,Model.transform.localEulerAngles.z);
		}
		//If accelerating
		else if(Accelerator>0.5f){
			float newAngleX=Mathf.LerpAngle(Model.transform.localEulerAngles.x,AccelerationPitchChange,AccelerationPitchChangeTime*Time.deltaTime);
			Model.transform.localEulerAngles=new Vector3(newAngleX,Model.transform.localEulerAngles.y,Model.transform.localEulerAngles.z);
		}
		//If neither
		else{
			float newAngleX=Mathf.LerpAngle(Model.transform.localEulerAngles.x,0,AccelerationPitchChangeTime*Time.deltaTime);
			Model.transform.localEulerAngles=new Vector3(newAngleX,Model.transform.localEulerAngles.y,Model.transform.localEulerAngles.z);
		}
		
		//Count wobble time
		carWobbleTime+=Random.Range(Time.deltaTime,5*Time.deltaTime);
	}
	
	private void FixedUpdate(){
		//Input clamping
		Accelerator=Mathf.Clamp01(Accelerator);
		Brakes=Mathf.Clamp01(Brakes);
		Steering=Mathf.Clamp(Steering,-1,1);
		
		//Car X wobble (looks awful)
		float extraSteering=Mathf.Sin(carWobbleTime*0.2f)*CarWobbleStrenght;
		
		//Steering
		{
			float currentSteeringForce=SteeringForce+HandlingLevel*SteeringForcePerUpgrade;
			// VelocityChange adds straight to x velocity each step regardless of mass, e.g. force
			// 0.2, Steering 1 at half MaximumSteeringSpeed adds 0.1 m/s per step.
			Vector3 steeringForce=Vector3.right*currentSteeringForce*Steering*Mathf.Clamp01(AbsoluteSpeed/MaximumSteeringSpeed)*Direction;
			steeringForce+=Vector3.right*extraSteering*Mathf.Clamp01(AbsoluteSpeed/MaximumSteeringSpeed)*Direction;
			rigidbody.AddForce(steeringForce,ForceMode.VelocityChange);
		}
		
		//Steering Drag
		{
			float currentSteeringDrag=SteeringDrag+HandlingLevel*SteeringDragPerUpgrade;
			// Opposes current sideways velocity, also ignoring mass, so the car stops sliding once
			// steering returns to zero.
			Vector3 dragForce=Vector3.right*-rigidbody.velocity.x*currentSteeringDrag;
			rigidbody.AddForce(dragForce,ForceMode.VelocityChange);
		}
		
		//Accelerator
		{
			float currentAccelerationForce=AccelerationForce+AccelerationLevel*AccelerationForcePerUpgrade;
			Vector3 acceleratorForce=new Vector3(0,0,currentAccelerationForce*Accelerator*Direction);
			rigidbody.AddForce(acceleratorForce,ForceMode.Force);
		}
		
		//Breaks
		if(Mathf.Abs(Speed)>MinimumBreakingSpeed){
			float currentBreakingForce=BreakingForce+BrakesLevel*BreakingForcePerUpgrade;
			float sign=Mathf.Sign(rigidbody.velocity.z);
			Vector3 breaksForce=new Vector3(0,0,-currentBreakingForce*Brakes*sign);
			rigidbody.AddForce(breaksForce,ForceMode.Force);
		}
		
		//Speed limit
		{
			float currentMaximumSpeed=MaximumSpeed+SpeedLevel*MaximumSpeedPerUpgrade;
			// Over the cap, forward speed is set to the cap and vertical velocity to zero, while
			// sideways speed is kept.
			if(AbsoluteSpeed>currentMaximumSpeed){
				rigidbody.velocity=new Vector3(rigidbody.velocity.x,0,currentMaximumSpeed*Direction);
			}
			//Chosen to not be affected by time scale or delta time for consistency between different maps, to not kill user's fun
		}
		
		//Stationary check
		if(Immovable){
			rigidbody.velocity=Vector3.zero;
			rigidbody.angularVelocity=Vector3.zero;
		}
		
		if(IsPlayer || IsOpponent){
			/*Raycasting in front of the player to prevent half phasing into other cars. 
			We shoot the rays from outside of the player car to avoid setting off the wrong layer the player might be standing on, and to prevent the sensors from clipping the player's car edges. 
			The extra 1.5 on length is to prevent the bad situation where rigidbody would not think there is further to go, but raycast would.*/
			float distance =rigidbody.velocity.z*Time.fixedDeltaTime*1.5f; //Length of ray in direction of travel
			if(distance>0){ //Don't bother if we are barely moving or don't move at all
				// Starts 90% of the model collider's half-width to the side and its half-length
				// forward, so the ray leaves the front face just inside the car's edge.
				Vector3 start=this.transform.position-Model.transform.right*Model.collider.bounds.extents.x*0.9f+Model.transform.forward*Model.collider.bounds.extents.z; //Extremely close to the the left of the player car
				
				//We shouldn't really trigger layers so we check against other layers
				RaycastHit hit;
				// The mask 1<<9 makes the ray test layer 9 only.
				bool hitLeft = Physics.Raycast( new Ray(start,Vector3.forward), out hit, distance, 1<<9);
				
				//Same here but to the right
				Vector3 start2=this.transform.position+Model.transform.right*Model.collider.bounds.extents.x*0.9f+Model.transform.forward*Model.collider.bounds.extents.z;
				RaycastHit hit2;
				bool hitRight = Physics.Raycast( new Ray(start2,Vector3.forward), out hit2, distance, 1<<9);
				
				if(hitLeft||hitRight){ //If at least one raycast hits against anything
					// When both rays hit, the left hit's distance is used.
					float predistance= hitLeft?hit.distance:hit2.distance;
					// Forward speed drops to a third and vertical speed to zero, then the car is
					// moved forward by the hit distance plus twice
					// Physics.minPenetrationForPenalty.
					rigidbody.velocity=new Vector3(rigidbody.velocity.x,0,rigidbody.velocity.z/3); //Same velocity for other cars
					transform.position+=Vector3.forward*predistance+Vector3.forward*Physics.minPenetrationForPenalty*2; //Same position for other cars
				}
			}
		}
		
		foreach(GameObject tire in Tires){
			//Rotate
			bool side=Vector3.Dot(tire.transform.right,transform.right)<0; //Odd notation
			// Degrees per step are distance over circumference times 360, e.g. 10 m/s, step 0.02
			// s, radius 0.3 m gives 0.2/1.885*360 ≈ 38 degrees.
			tire.transform.Rotate(Vector3.right,Speed*Time.deltaTime/(2*TireRadius*Mathf.PI)*360*(side?-1:1));
		}
		
		foreach(GameObject lamp in BrakeLights){
			// Alpha follows brake input; at night lamps stay at least 0.7 visible and reach 1 at
			// full braking.
			Color mat=lamp.renderer.material.color;
			mat.a=Brakes;
			if(GameInfo.Instance.TimeOfDay==TimeOfDay.Night){
				mat.a=0.7f+Brakes*0.3f;
			}
			lamp.renderer.material.color=mat;
		}
		
		//Animate lights
		if(Siren.Length==2 && SirenEnabled){
			//Red and blue siren lights
			Siren[0].renderer.material.color=Color.Lerp(new Color(1,0,0,0.5f),Color.clear,Mathf.Sin(SirenFrequency*Time.time+Mathf.PI));
			// Runs only with exactly two siren lamps; red's sine is shifted by π so the lamps
			// alternate, and Lerp clamps negative sine to full color.
			Siren[1].renderer.material.color=Color.Lerp(new Color(0,0,1,0.5f),Color.clear,Mathf.Sin(SirenFrequency*Time.time));
		}else if(Siren.Length==2){
			//Turning off the lights
			Siren[0].renderer.material.color=Color.clear;
			Siren[1].renderer.material.color=Color.clear;
		}
		
		//Animate turn signals
		if(Steering>0 && RightTurnLight){
			//Start right turn signal
			Color c=RightTurnLight.renderer.material.color;
			// The absolute sine blinks twice per sine period; only one signal animates at a time,
			// right taking precedence.
			c.a=Mathf.Abs(Mathf.Sin(Time.time*TurnLightFrequency));
			RightTurnLight.renderer.material.color=c;
		}else if(Steering<0 && LeftTurnLight){
			//Start left turn signal
			Color c=LeftTurnLight.renderer.material.color;
			c.a=Mathf.Abs(Mathf.Sin(Time.time*TurnLightFrequency));
			LeftTurnLight.renderer.material.color=c;
		}else if(RightTurnLight && LeftTurnLight){
			//Turn off the turn signals
			Color c=RightTurnLight.renderer.material.color;
			c.a=0;
			RightTurnLight.renderer.material.color=c;
			LeftTurnLight.renderer.material.color=c;
		}
	}
	
	/// <summary>
	/// For traffic cars overlapping the opponent while nearly centred in its lane, each frame moves
	/// this car forward and the opponent back by 1% of half a length, e.g. 0.02 m with extents.z of
	/// 2.
	/// </summary>
	private void LateUpdate(){
		//Forced avoidance of opponent car for poorly places traffic cars
		if(OpponentInstance && Control==CarControlType.Traffic){
			if(Model.collider.bounds.Intersects(OpponentInstance.Model.collider.bounds)){
				if(Mathf.Abs(OpponentInstance.transform.position.x-this.transform.position.x)<Model.collider.bounds.extents.x*0.95f){
					this.transform.position=Vector3.Lerp(this.transform.position,this.transform.position+Vector3.forward*Model.collider.bounds.extents.z/2,0.02f);
					OpponentInstance.transform.position=Vector3.Lerp(OpponentInstance.transform.position,OpponentInstance.transform.position-Vector3.forward*OpponentInstance.Model.collider.bounds.extents.z/2,0.02f);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the player handles collisions; robber contact with the siren on goes to GameManager and
	/// skips damage.
	/// </summary>
	private void OnCollisionEnter(Collision collision){
		if(!IsPlayer){
			return;
		}
		
		//Hitting robber
		if(SirenEnabled && RobberInstance!=null && collision.gameObject==RobberInstance.gameObject){
			StartCoroutine(GameManager.Instance.DestroyRobber(true));
			return;
		}
		
		//Crashing into traffic or opponents
		if(collision.gameObject.layer==9 || collision.gameObject.layer==10){
			Car car =collision.transform.GetComponent<Car>();
			// A car hit again within five seconds is not re-added, yet crash audio and damage
			// below still apply.
			if(car!=null && !CollidedCars.Contains(car)){
				CollidedCars.Add(car);
				StartCoroutine(RemoveCollidedCar(car));
			}
			
			//Audio
			Audio.PlayCrash();
			
			//Graphics
			EffectsManager.Instance.SpawnSparks(collision.contacts[0].point);
			
			float speed=0;
			// Without a Rigidbody on the other object, impact speed is this car's horizontal speed
			// times how head-on the hit is, e.g. 20 m/s at 60° to the contact normal gives 10.
			if(collision.rigidbody==null){
				//Obstacle collision
				Vector3 bodyDir=rigidbody.velocity.normalized;
				Vector3 contactNormal=collision.contacts[0].normal;
				float parallelness=Mathf.Abs(Vector3.Dot(bodyDir,contactNormal));
				Vector3 velocity=rigidbody.velocity;
				velocity.y=0;
				speed=velocity.magnitude*parallelness;
			}else{
				//Car collision
				Vector3 relativeVelocity=collision.relativeVelocity;
				relativeVelocity.y=0;
				Vector3 bodyDir=relativeVelocity.normalized;
				Vector3 contactNormal=collision.contacts[0].normal;
				float parallelness=Mathf.Abs(Vector3.Dot(bodyDir,contactNormal));
				speed=relativeVelocity.magnitude*parallelness;
			}
			
			// E.g. NoDamageSpeed 5 and MinorDamageSpeed 10: an 8 m/s impact subtracts MinorDamage.
			if(speed>NoDamageSpeed){
				if(speed<MinorDamageSpeed){
					Durability-=MinorDamage;
				}else if(speed<SmallDamageSpeed){
					Durability-=SmallDamage;
				}else if(speed<MediumDamageSpeed){
					Durability-=MediumDamage;
				}else if(speed<BigDamageSpeed){
					Durability-=BigDamage;
				}else{
					Durability=0;
				}
			}
		}
		
		//Destroyed
		if(Durability<=0 && !GameManager.Instance.GameOver){
			GameManager.Instance.Over();
		}
	}
	
	/// <summary>
	/// Repeats the robber check while contact lasts, so turning the siren on mid-contact still
	/// counts.
	/// </summary>
	private void OnCollisionStay(Collision collision){
		if(!IsPlayer){
			return;
		}
		
		//Hitting robber
		if(SirenEnabled && RobberInstance!=null && collision.gameObject==RobberInstance.gameObject){
			StartCoroutine(GameManager.Instance.DestroyRobber(true));
			return;
		}
	}
	
	/// <summary>
	/// Releases a car from CollidedCars five seconds after it was recorded.
	/// </summary>
	private IEnumerator RemoveCollidedCar(Car car){
		yield return new WaitForSeconds(5);
		CollidedCars.Remove(car);
		yield break;
	}
	/// <summary>
	/// Flips every mesh renderer, waits 0.1 s and starts itself again, blinking the car at 5 Hz
	/// until this component's coroutines stop.
	/// </summary>
	public IEnumerator Flash () {
		foreach(MeshRenderer renderer in renderers) {
			renderer.enabled = !renderer.enabled;
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(Flash());
	}
	#endregion
}
