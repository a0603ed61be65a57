/*
 * Shows the end-of-run popup, which is built from a resource prefab the first time Instance is
 * read and destroyed again on Close, so each game over gets a fresh copy. Opening it fills the
 * score labels and, on a new high score, submits the score to the AGS leaderboard. Its buttons
 * restart play through GameManager, return to StartGamePopup, or pass to the sharing classes.
 */
using UnityEngine;
		
		
public class GameOverPopup : UIWindow
{	
	private const string kPopupResourcePath = "UIWindow/GameOverPopUp"; 
	protected static GameOverPopup _instance;
	private static bool _popupActive = false;
	/// <summary>
	/// Static, so the toggle state outlives the destroyed popup and carries over to the next copy;
	/// StartGamePopup keeps its own separate flag.
	/// </summary>
	public static bool fbclicked;
	public static bool twitterClicked;
	public GameObject GameOverObject;
	public static bool isGameOver = false;
	private bool _hidePopup;
	private GameObject _gameObject;
	// ----------------------------------------------------------------------
	public static bool PopupActive
	{ 
	    get 
	    { 
			return _popupActive; 
	    } 
	}

	// ----------------------------------------------------------------------
	
	void Start(){
		Admob.showBanner();
		Analytics.GamePlayEnd();
	}

	
	public static GameOverPopup Instance 
	{ 
	    get 
	    { 
	        // Close destroys the object; once that destroy has run at frame end, Unity's
	        // overloaded == reports it as null, so the next read builds a new popup.
	        if (_instance == null) 
			{
				_instance = GameObjectTools.InstanciateFromRessource<GameOverPopup>( kPopupResourcePath );
			}
	        return _instance; 
	    }  
	}

	[SerializeField] UILabel _scoreFiller;
	[SerializeField] UILabel _highScoreFiller;
	[SerializeField] GameObject _highScoreAnim;
	[SerializeField] GameObject _playButton;
	

	// ----------------------------------------------------------------------
	protected override void Update() 
    {
		base.Update();
		// Key input is ignored while the window animates; Escape or keypad Enter swaps this popup
		// for the exit popup.
		if(!IsInTransition) {        	
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				Close ();
				ManagerSingleton<PopupManager>.Instance.ShowExitPopup();				
			}
		}

		// With nothing focused, focus falls back to the play button so key input has a target
		// again.
		if(UICamera.selectedObject == null){
			UICamera.selectedObject = _playButton;
		}	    
	}
	
	
	public static void ShowPopup()
    {	
        Instance.Open();
    }
	
	public void PlayClicked()
	{
		Analytics.GamePlayStart();
		Close();
		ManagerSingleton<GameManager>.Instance.reloadGame();
	}
	
	public void changeFBState(){
		// Flips on each call, so the icon acts on alternate clicks: from false, the first click
		// sets true and shares, and the second sets false and does nothing.
		if (fbclicked == true) {
			fbclicked = false;
		} else {
			fbclicked = true;
		}
	}
	
	public void HomeButtonClicked()
	{
		Close ();
		// The child count is read once; each background child gets a new TweenColor toward white
		// over one second before the start popup opens.
		for (int count = ManagerSingleton<GameManager>.Instance.BackgroundLayer.transform.childCount, i = 0; i < count; i++) {			
			TweenColor t = (TweenColor)ManagerSingleton<GameManager>.Instance.BackgroundLayer.transform.GetChild (i).gameObject.AddComponent("TweenColor");
			t.to = Color.white;
			t.duration = 1f;
		}
		
		StartGamePopup.ShowPopup();
	}
	
	public void FacebookIconClicked()
	{
		changeFBState();
		if(fbclicked == true)
		{
			Logger.Log("Facebook Clicked");

			// When GameManager.checkInternet() returns true, the no-connection popup is shown and
			// this popup closes without sharing.
			if(GameManager.checkInternet())
			{
				Logger.Log("Please connect to internet");
				ManagerSingleton<PopupManager>.Instance.ShowNoInterConnectionPopup();
				Close();
				return;
			}

			// Set to true here; StartGamePopup sets it to false before the same login or post
			// calls.
			FBInteraction.gameOver = true;
			if(!FB.IsLoggedIn)
			{
				Logger.Log("Facebook ! B.IsLoggedIn");
				FBInteraction.Instance.loginFB();
			}
			else
			{			
				FBInteraction.Instance.postToFB();
			}
		}
	}
	public void changeTwitterState(){
		if (twitterClicked == true) {
			twitterClicked = false;
		} else {
			twitterClicked = true;
		}
	}


	public void TwitterIconClicked()
	{
		changeTwitterState();
		if(twitterClicked == true)
		{
			if(GameManager.checkInternet())
			{
				Logger.Log("Please connect to internet");
				ManagerSingleton<PopupManager>.Instance.ShowNoInterConnectionPopup();
				Close();
				return;
			}

			TwitterInteraction.TwitterPost(Score.score.ToString(),true);
		}	
	}
	
	

	// ----------------------------------------------------------------------
    public override void Close() 
    {
        base.Close();
        _popupActive=false;
        // Removing a handler that was never added does nothing, so this holds even when no score
        // was submitted.
        AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
        AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
        Destroy (gameObject);
    }
	// ----------------------------------------------------------------------
	public override void Open() 
    {
        base.Open();  
        _popupActive=true;
		UpdateScores();
    }
    
	private void UpdateScores()
	{
		_scoreFiller.text=Score.score.ToString();
	    // The new-high-score check runs before HighScore.setHighScore, and the high-score label is
	    // read only after that call.
	    if (HighScore.isNewHighScore())
	    {
			if(AGSClient.IsServiceReady())
			{
	    		// Handlers are added on every submission and removed when the popup closes.
	    		AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
				AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
				AGSLeaderboardsClient.SubmitScore("BEST_SCORE", Score.score);
			}
	        _highScoreAnim.SetActive(true);
	    }
	    HighScore.setHighScore();
	    _highScoreFiller.text=HighScore.getHighScore().ToString();
	}
	
	void submitScoreSucceeded ( string leaderboardId )
	{
	}
	
	void submitScoreFailed ( string leaderboardId, string error )
	{
	}

}
