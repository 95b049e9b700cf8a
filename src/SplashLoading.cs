using UnityEngine;
using System.Collections;

public class SplashLoading : MonoBehaviour
{
	//
	// Variables
	//
	public float Delay;
	public GUIStyle Style;
	public Rect Rect;
	public string SceneToLoad;
	AsyncOperation loadingOperation = null;
	
	//
	// MonoBehavior
	//
	void Start() 
	{ 
		// The coroutine waits one second, then loads SceneToLoad by name.
		StartCoroutine( Loading() ); 
	}
	
	void Update()
	{
	}
	
	void OnGUI()
	{
		// Scale matrix to center.
		Menu.SetCenterMatrix();

		// A progress of 0.5 shows "Loading: 50%". The "#00" format pads to two digits, so 0.05
		// shows "05%".
		if( loadingOperation != null )
		{
			// Show progress of loading operation.
			GUI.Label( Rect, "Loading: " + ( loadingOperation.progress * 100.0f ).ToString( "#00" ) + "%", Style );
		}
		else
		{
		}
	}

	//
	// Methods
	//
	IEnumerator Loading()
	{
		// Wait a second to allow all scripts to show.
		yield return new WaitForSeconds( 1.0f );

		loadingOperation = Application.LoadLevelAsync( SceneToLoad );
	}
}
