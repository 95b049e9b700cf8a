/*
 * Reports game and menu events to Google Analytics as screen views through the assigned
 * GoogleAnalyticsV3 component. The public event methods pass into the private NewEvent overloads,
 * which build the screen name and drop it when disabled or when no component is assigned. Several
 * of them also record currentMenu, the name logged when the application quits. Awake publishes the
 * component as the static Instance, and Start logs an initial event.
 */
using UnityEngine;

using MG.Utils;
using MG.Enums;

public class AnalyticsManager : MonoBehaviour {
    public bool disable = false;
    public GoogleAnalyticsV3 googleAnalytics;
    /// <summary>
    /// Last menu name set by a menu method; it stays null until one runs, and it is logged as the
    /// screen name on quit.
    /// </summary>
    private string currentMenu;
    
    public static AnalyticsManager Instance;
    void Awake() {
        Instance = this;
    }
    void Start() {
        Init();
    }
    
    
    private void NewEvent (string s){
        // Unity's object-to-bool check is false for an unassigned or destroyed component, so
        // nothing is logged then.
        if (!disable && googleAnalytics)
            googleAnalytics.LogScreen(s);
    }
    /// <summary>
    /// Appends the value after a space, so NewEvent("Restarted the game", 1) logs "Restarted the
    /// game 1".
    /// </summary>
    private void NewEvent (string s, int n){
        if (!disable && googleAnalytics)
            googleAnalytics.LogScreen(s + " " + n);
    }
    private void NewEvent (string s, float n){
        if (!disable && googleAnalytics)
            googleAnalytics.LogScreen(s + " " + n);
    }
    private void NewEvent (string s, string n){
        if (!disable && googleAnalytics)
            googleAnalytics.LogScreen(s + " " + n);
    }
    
    /////////////////////////////////////////////////////////
    /////////////////// Functions Below /////////////////////
    /////////////////////////////////////////////////////////
    
    public void Init()
    {
        NewEvent("Init");
    }
    
    public void OnRestart()
    {
        currentMenu = "Hud";
        NewEvent("Restarted the game", 1);
    }
    
    public void OnViewHighscores()
    {
        currentMenu = "View Highscores";
        NewEvent("Player viewed the highscores", 1);
    }
    
    public void OnSubmittedScores()
    {
        currentMenu = "Highscores after playing and completing";
        NewEvent("Submitted Scores", 1);
    }
    
    public void OnDidNotSubmitScores()
    {
        currentMenu = "Highscores after playing and completing";
        NewEvent("Did not submit scores", 1);
    }
    
    public void OnMoreGamesPressed()
    {
        NewEvent("More game pressed");
    }
    
    public void OnGameOver()
    {
        NewEvent("Game Over");
    }
    
    public void OnGameStart()
    {
        NewEvent("Game Start");
    }
    
    public void OnCreditsPressed()
    {
        currentMenu = "Credits";
        NewEvent("Credits Pressed");
    }
    
    public void OnOptionsPressed()
    {
        currentMenu = "Options";
        NewEvent("Options Pressed");
    }
    
    public void OnHowToPlayPressed()
    {
        currentMenu = "How To play";
        NewEvent("How to play was pressed");
    }
    
    /// <summary>
    /// Unity calls this on quit, and it logs only the last recorded menu, so quitting after the
    /// credits were opened logs "Credits".
    /// </summary>
    public void OnApplicationQuit()
    {
        NewEvent(currentMenu);
    }
    
    public void OnMainMenu()
    {
        currentMenu = "Main Menu";
        NewEvent("Main Menu");
    }
    
    public void OnYouFailedScreen()
    {
        currentMenu = "You lost screen";
        NewEvent("You lost screen");
    }
    
    public void OnLevelSelectionMenu()
    {
        currentMenu = "Level Selection";
        NewEvent("Level Selection Menu");
    }
    
    public void OnLoadingScreen()
    {
        currentMenu = "Loading screen";
        NewEvent("Loading screen");
    }
    
    public void RatedApp()
    {
        currentMenu = "Rate App Screen";
        NewEvent("Rate App || Clicked Yes", 1);
    }
    
    public void DidNotRateApp()
    {
        currentMenu = "Rate App Screen";
        NewEvent("Rate App || Clicked No", 1);
    }

    /// <summary>
    /// Logs "MoreGamers", a space, then the clicked url as one screen name.
    /// </summary>
    public void MoreGamersClick(string url)
    {
        NewEvent("MoreGamers", url);
    }
}
