using UnityEngine;
using System.Collections;

//Game state, pause and robbers
public class GameManager : MonoBehaviour{
	#region Variables
	//States
	public bool GameOver;
	public bool Paused;
	
	//Robbers
	public int RobbersFactor; //cash per caught robber
	public float FlashTime; //s
	
	//Menus
	public string MenuScene;
	public MenuScreen PauseScreen;
	
	public static GameManager Instance;
	#endregion
	
	#region Methods
	private void Awake(){
		Instance=this;
	}
	
	private void Start(){
		AnalyticsManager.Instance.OnGameStart();
	}
	
	private void Update(){
		//Pause (Escape is Android's back key)
		if(Input.GetKeyDown(KeyCode.Escape)){
			Paused=!Paused;
			Time.timeScale=Paused?0:1;
			if(Paused){
				PauseScreen.Show();
			}else{
				PauseScreen.Hide();
			}
		}
	}
	
	public void Over(){
		GameOver=true;
		AnalyticsManager.Instance.OnGameOver();
	}
	
	public void Quit(){
		//Unpause
		Paused=false;
		Time.timeScale=1;
		
		//Back to the garage
		GameInfo.Instance.ShowGarage=true;
		Application.LoadLevel(MenuScene);
	}
	
	public IEnumerator DestroyRobber(bool caught){
		//Cleared at once, callers start this every frame until then
		Car robber=Car.RobberInstance;
		Car.RobberInstance=null;
		
		if(caught){
			//Reward
			PlayerPrefs.SetInt(PlayerPrefsKeys.Cash,PlayerPrefs.GetInt(PlayerPrefsKeys.Cash,0)+RobbersFactor);
			PlayerPrefs.Save();
			
			//Score and flashing, run on the robber so the flashing ends with it
			EffectsManager.Instance.SpawnScore(robber);
			robber.StartCoroutine(robber.Flash());
			yield return new WaitForSeconds(FlashTime);
		}
		
		//Remove
		Track.Instance.SpawnedTraffic.Remove(robber.gameObject);
		Destroy(robber.gameObject);
	}
	#endregion
}
