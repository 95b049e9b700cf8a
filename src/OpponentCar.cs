/*
 * Drives an opponent car to race near the player: Start matches its speed cap to the player's
 * upgraded cap, and each Update retunes that cap from the z gap to the player, teleports the car
 * back when it falls too far behind, brakes when the lane ahead is blocked, picks the nearest free
 * lane and steers toward it with full input. Lane positions and width come from Track, and
 * blockage is found with capsule checks on layers 8 and 9.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentCar : MonoBehaviour{
	#region Variables
	/// <summary>
	/// Ranges compare this car's z minus the player's z; positive means ahead.
	/// </summary>
	public float FarAheadRange=120;
	public float AheadRange=40;
	public float BehindRange=-20;
	public float FarBehindRange=-40;
	/// <summary>
	/// Start replaces it with a random rate from 0.6 to 2, so opponents adjust their caps at
	/// different paces.
	/// </summary>
	private float SpeedReaction=0.5f;

	private float LaneTolerance=0.3f;
	private float LookAheadRange=30;
	
	//Cache
	private Car car;
	private Car player;

	private float playerMaximumSpeed;
	
	private int targetLane; //1,2 or 3
	
	private List<int> freeLanes=new List<int>();
	#endregion
	
	#region Methods
	private void Start(){
		//Setup
		car=GetComponent<Car>();
		player=Car.PlayerInstance;
		
		// The player must exist before this Start; its cap is read once, so later player upgrades
		// are not followed.
		playerMaximumSpeed=player.MaximumSpeed+player.MaximumSpeedPerUpgrade*player.SpeedLevel;
		
		car.MaximumSpeed=playerMaximumSpeed;
		
		targetLane=Track.Instance.GetCarLane(car);
		
		SpeedReaction=Random.Range(0.6f,2);
	}
	
	private void Update(){
		//Player proximity relations
		float distance=transform.position.z-player.transform.position.z;
		bool farAhead=distance>FarAheadRange;
		bool ahead=distance>AheadRange;
		bool farBehind=distance<FarBehindRange;
		bool behind=distance<BehindRange;
		
		//Adjust speed depending on player position
		{
			// A far-ahead car also counts as ahead, so in the same frame a second lerp pulls its
			// cap toward 0.6 of the player's.
			if(farAhead){
				car.MaximumSpeed=Mathf.Lerp(car.MaximumSpeed,playerMaximumSpeed*0.4f,SpeedReaction*Time.deltaTime);
			}
			if(ahead){
				car.MaximumSpeed=Mathf.Lerp(car.MaximumSpeed,playerMaximumSpeed*0.6f,SpeedReaction*Time.deltaTime);
			}else if(farBehind){ //Teleport
				// Past FarBehindRange the car jumps to exactly that distance behind the player at
				// height 0 and gets a doubled cap to catch up.
				transform.position=new Vector3(transform.position.x,0,player.transform.position.z+FarBehindRange);
				car.MaximumSpeed=playerMaximumSpeed*2;
			}else if(behind){
				car.MaximumSpeed=Mathf.Lerp(car.MaximumSpeed,playerMaximumSpeed*2,SpeedReaction*Time.deltaTime);
			}else{
				car.MaximumSpeed=Mathf.Lerp(car.MaximumSpeed,playerMaximumSpeed*1.2f,SpeedReaction*Time.deltaTime);
			}
		}
		
		car.Accelerator=1;
		car.Brakes=0;
		
		// After game over the car brakes fully and skips lane logic.
		if(GameManager.Instance.GameOver){
			car.Accelerator=0;
			car.Brakes=1;
			return;
		}
		
		//Look for crashes and jams
		bool laneClogged=Physics.CheckCapsule(new Vector3(transform.position.x,0,transform.position.z+car.Model.collider.bounds.extents.z+3),new Vector3(transform.position.x,0,transform.position.z+LookAheadRange),Track.Instance.LaneWidth*0.4f,1<<8|1<<9);
		if(laneClogged){
			//Slow down
			car.Brakes=1;
		}else{
			car.Brakes=0;
		}
		
		//AI racing lines (think of them as directions for traffic to follow, otherwise it's completely neurotic)
		{
			//If current lane is clogged, find a lane that isn't
			int currentLane=Track.Instance.GetCarLane(car);
			bool currentFree=CheckLane(currentLane);
			if(!currentFree){
				freeLanes.Clear();
				// Other lanes are checked only while the current one is blocked; with none free
				// the car brakes and cuts throttle but keeps steering to its old target.
				for(int i=0;i<Track.Instance.LaneNumber;i++){
					if(i==currentLane){
						continue;
					}
					bool free=CheckLane(i);
					if(!free){ //Ignore what we know is occupied
						continue;
					}
					freeLanes.Add(i);
				}
				if(freeLanes.Count>0){
					//Set target lane
					if(!freeLanes.Contains(targetLane)){
						//Sort the array so closest lanes are first
						freeLanes.Sort(delegate(int a,int b){
							return Mathf.Abs(a-currentLane).CompareTo(Mathf.Abs(b-currentLane));
						});
						targetLane=freeLanes[0];
					}
				}else{
					car.Brakes=1;
					car.Accelerator=0;
				}
			}
		}
		
		SteerTowardsLane(targetLane);
	}
	
	private bool CheckLane(int i){
		float pos=Track.Instance.GetLanePosition(i);
		return !Physics.CheckCapsule(new Vector3(pos,0,transform.position.z+car.Model.collider.bounds.extents.z+3),new Vector3(pos,0,transform.position.z+LookAheadRange),Track.Instance.LaneWidth*0.4f,1<<8|1<<9);
	}
	
	private void SteerTowardsLane(int i){
		float pos=Track.Instance.GetLanePosition(i);
		
		// Full steering until within LaneTolerance of the lane centre, then none; Car scales the
		// force by speed.
		if(transform.position.x<pos-LaneTolerance){
			car.Steering=1;
		}else if(transform.position.x>pos+LaneTolerance){
			car.Steering=-1;
		}else{
			car.Steering=0;
		}
	}
	#endregion
}
