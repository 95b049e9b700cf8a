// Stand-in for the Google Analytics V3 tracker: screen views are logged, not sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalyticsV3: screen " + title);
	}
}
