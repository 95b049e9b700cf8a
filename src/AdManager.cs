using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a banner and a retrying full-screen ad for the scene, reachable through the static
/// Instance.
/// </summary>
public class AdManager : MonoBehaviour {
	public bool bannerEnabled;			// EXAMPLE: this will disable / enable all banner ads
	public string androidBannerUnitId;	// EXAMPLE: android ad unit ID ("ca-app-pub-someId")
	public string iosBannerUnitId;		// EXAMPLE: ios ad unit ID ("ca-app-pub-someId")
	public AdMobBanner bannerType;		// EXAMPLE: standard banner_320x50 + all other sizes
	public AdMobLocation bannerLocation = AdMobLocation.topRight;	// EXAMPLE: to which corner of the screen the banner gets placed/anchored

	public bool interstitialEnabled = true;		// EXAMPLE: this is a toggle switch for displaying inerstitials in this scene. when false, all other interstitial functionality in this scene is disabled
	public bool interstitialShowOnStart;		// EXAMPLE: when true, an interstitial will show unprompted in this scene as soon as its .isInterstitalReady() on Start
	public string androidInterstitialUnitId;	// EXAMPLE: android interstitial ad unit ID ("ca-app-pub-someId")
	public string iosInterstitialUnitId;		// EXAMPLE: ios interstitial ad unit ID ("ca-app-pub-someId")
	
    [Header("More Gamers banners")]
    public bool MoreGamersBanners = true;
    public bool MoreGamersSquare = true;
    
	private bool requesting;		// a flag to ensure we aren't constantly requesting the interstitial ad (only do once)
	private bool bannerShown;		// a flag to determine if we have loaded the banner ad
	public static bool showInterstitial; // a flag used to call the displayiInterstital function from the LateUpdate function 
    
    public static AdManager Instance = null;

    void Awake() {
        // The last AdManager to wake becomes Instance, and LateUpdate routes through it.
        Instance = this;
    }

	void Start () {
        ShowBanner();
		request();	// requests the interstitial ad
		// This runs after request(), so the ad that may show on start has already been asked for.
		showInterstitial = interstitialShowOnStart;
	}

	// SIMPLE BANNER CALL
	// this is the most simple way to place/show a banner ad
	public void ShowBanner(){

        if (MoreGamersBanners) {
            if (MoreGamersSquare)
                MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.Square);
            else
                MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.Platform);
        }

		// A second call while the banner is up leaves it shown; with banners disabled, any banner
		// is removed.
		if(bannerEnabled && !bannerShown){
			bannerShown = true;
			AdMob.createBanner(iosBannerUnitId, androidBannerUnitId, bannerType, bannerLocation);
		} else if(!bannerEnabled){
			AdMob.destroyBanner();
		}
	}
	
	// SIMPLE BANNER DESTROY CALL
	// this is the most simple way to destroy a banner ad (when you are done with it)
	public void HideBanner (){
		if(bannerEnabled && bannerShown){
			bannerShown = false;
			AdMob.destroyBanner();
		}
	}


	// SIMPLE INTERSTITIAL CALL
	// this is the most simple way to display an interstitial ad
	public void DisplayInterstitial () {
		if(interstitialEnabled){
			StartCoroutine(ShowInterstitial());
		}
	}

	// used to call the displayInterstital function from inside the LateUpdate function: 
	// while loading a scene, Update won't work, but LateUpdate will
	void LateUpdate(){
		// The flag is static, so any script can set it and the next LateUpdate shows the ad once,
		// then clears it.
		if(showInterstitial){
			Instance.DisplayInterstitial();
			showInterstitial = false;
		}
	}

	// requests the interstitial ads
	private void request () {
		// At most one request is outstanding. The flag is cleared only by a display or a failure
		// callback.
		if(!requesting && interstitialEnabled){
			requesting = true;
			AdMob.requestInterstital(androidInterstitialUnitId, iosInterstitialUnitId);
		}
	}

	// give the ad a second to load and then check a second time. if it is still not ready to display, try requesting it again
	IEnumerator ShowInterstitial(){
		// Waits 1 second, plus 3 more if not ready, so it gives up after 4 seconds.
		yield return new WaitForSeconds(1);
		if(!AdMob.isInterstitalReady()){
			yield return new WaitForSeconds(3);
		}
		if(AdMob.isInterstitalReady()){
			AdMob.displayInterstital();
			requesting = false;
		} 

		// If nothing was displayed, requesting is still true and this call sends nothing; the next
		// request then comes from the failure callback.
		yield return new WaitForSeconds(2);
		request();
	}


	////////// LISTENERS //////////
	void OnEnable(){
		// banner/backfill callbacks
		if(bannerEnabled){
			// Subscribe and unsubscribe test the same flags, so they stay paired only while the
			// flags are unchanged during the enabled period.
			AdMob.receivedAdEvent  					+= receivedAdEvent;
			AdMob.failedToReceiveAdEvent  			+= failedToReceiveAdEvent;
		}

		// interstitial callbacks
		if (interstitialEnabled){
			AdMob.interstitialReceivedAdEvent	+= interstitialReceivedAdEvent;
			AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		}
	}
	
	
	// unsubscribe from all events
	void OnDisable(){
		// banner/backfill callbacks
		if(bannerEnabled){
			AdMob.receivedAdEvent 					-= receivedAdEvent;
			AdMob.failedToReceiveAdEvent 			-= failedToReceiveAdEvent;
		}

		// interstitial callbacks
		if (interstitialEnabled){
			AdMob.interstitialReceivedAdEvent	-= interstitialReceivedAdEvent;		// interstitial recieved ad
			AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent; // unable to get interstitial
		}
	}

	////////// BANNER AD EVENTS //////////
	void receivedAdEvent(){

	}
	
	void failedToReceiveAdEvent(string error){
	}


	////////// INTERSTITIAL AD EVENTS //////////
	// when this event fires, an interstitial has been recieved and is ready to be displayed.
	// do not use these with reguards to sound or time.  Use AdMob.isInterstitalReady() to check if an interstitial is ready to be shown
	void interstitialReceivedAdEvent(){

	}

	// when this event fires, the interstitial request failed and a new one needs to be requested
	void interstitialFailedToReceiveAdEvent(string error){
		// Retries at once with no delay, so repeated failures keep requesting.
		requesting = false;	// set the requesting flag to false in order to allow the next interstitial attempt
		request();	// request the interstitial
	}
}
