/*
 * Shows the main-menu popup, which is built lazily from a resource prefab and destroyed on Close,
 * so each showing is a fresh copy. ShowPopup first hides every FlyLayer child. The buttons start
 * play through GameManager, switch to PopupInfo, or share and rate; each share or rate action
 * first checks GameManager.checkInternet() and may show the no-connection popup instead. The
 * static toggle flags make those actions run on alternate clicks.
 */
using UnityEngine;

public class StartGamePopup : UIWindow
{	private const string kPopupResourcePath = "UIWindow/StartGamePopup"; 
	
	protected static StartGamePopup _instance;
    private static bool _popupActive = false;
	[SerializeField] GameObject _playButton;
	/// <summary>
	/// Separate from GameOverPopup.fbclicked; the two popups toggle on their own.
	/// </summary>
	public static bool fbclicked = false;
	public static bool twitterClicked;
	public static bool rateClicked;
	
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
		// Start runs once for each new copy, so the banner call and the menu analytics run on
		// every showing.
		Admob.showBanner();
		Analytics.MainMenu();
	}
	// ----------------------------------------------------------------------
	protected override void Update() 
    {
		base.Update();
		// Outside window transitions, Escape or keypad Enter closes the menu and shows the exit
		// popup.
		if(!IsInTransition) {        	
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				Close ();
				ManagerSingleton<PopupManager>.Instance.ShowExitPopup();
			}
		}

		// With nothing focused, the play button takes focus so key input reaches it.
		if(UICamera.selectedObject == null){
			UICamera.selectedObject = _playButton;
		}	    
	}
	// ----------------------------------------------------------------------
	public static StartGamePopup Instance 
	{ 
	    get 
	    { 
	        if (_instance == null) 
			{
				_instance = GameObjectTools.InstanciateFromRessource<StartGamePopup>( kPopupResourcePath );
				Debug.Log("Instance + " + _instance);

			}
	        return _instance; 
	    }  
	}


	// ----------------------------------------------------------------------
	
	public static void ShowPopup()
    {	
		// The count is read once, and deactivating a child keeps it in the hierarchy, so the
		// indices stay valid through the loop.
		for (int count = ManagerSingleton<GameManager>.Instance.FlyLayer.transform.childCount, i=0; i<count; i++) {			
			ManagerSingleton<GameManager>.Instance.FlyLayer.transform.GetChild(i).gameObject.SetActive(false);
		}

        Instance.Open();

    }
	
	// ----------------------------------------------------------------------	
	public void PlayClicked()
	{
		Debug.Log ("Play Clicked");

		Analytics.GamePlayStart();
		// Here the game reloads before Close destroys the popup, the reverse of the order in
		// GameOverPopup.PlayClicked.
		ManagerSingleton<GameManager>.Instance.reloadGame();
		Close();
	}
	
	// ----------------------------------------------------------------------
	public void changeFBState(){
		// From false, the first click sets true and shares; the second sets false and skips.
		if (fbclicked == true) {
			fbclicked = false;
		} else {
			fbclicked = true;
		}
	}
	// ----------------------------------------------------------------------
	public void FacebookIconClicked()
	{
		changeFBState();
		if(fbclicked == true)
		{
			Logger.Log("Facebook Clicked");
			if(GameManager.checkInternet())
			{
				Logger.Log("Please connect to internet");
				ManagerSingleton<PopupManager>.Instance.ShowNoInterConnectionPopup();
				Close();
				return;
			}

			// Set to false here, while GameOverPopup sets it to true, before login or posting.
			FBInteraction.gameOver = false;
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
	
	// ----------------------------------------------------------------------	

	public void changeTwitterState(){
		if (twitterClicked == true) {
			twitterClicked = false;
		} else {
			twitterClicked = true;
		}
	}

	// ----------------------------------------------------------------------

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

			// Passes false as the second argument; the game-over popup passes true.
			TwitterInteraction.TwitterPost(Score.score.ToString(), false);
		}	
	}
	
	// ----------------------------------------------------------------------

	public void changeRateIconState(){
		if (rateClicked == true) {
			rateClicked = false;
		} else {
			rateClicked = true;
		}
	}

	// ----------------------------------------------------------------------
	public void RateButtonClicked()
	{
		changeRateIconState();
		if(rateClicked == true)
		{
			if(GameManager.checkInternet())
			{
				Logger.Log("Please connect to internet");
				ManagerSingleton<PopupManager>.Instance.ShowNoInterConnectionPopup();
				Close();
				return;
			}

			
			Debug.Log ("Rate Button Clicked");
			// Only Android gets a URL, taken from GameConstants; iPhone, the editor and any other
			// platform keep the empty string, so nothing opens.
			string appURL = string.Empty;
			if (Application.platform == RuntimePlatform.Android) {
				appURL = GameConstants.RATE_APP_URL_AMAZON;
			} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
				appURL = string.Empty;
			}
			Logger.Log("RATE APP URL = " + appURL);
			
			if(appURL != string.Empty)
			{
				Application.OpenURL(appURL);
			}
		}
	}
	
	// ----------------------------------------------------------------------
	public void InfoButtonClicked()
	{
		Close ();
		PopupInfo.ShowPopup();
	}
	// ----------------------------------------------------------------------
    public override void Close() 
    {
        base.Close();
        _popupActive=false;
		// Clearing focus keeps the selection from pointing at buttons of the popup being
		// destroyed.
		UICamera.selectedObject = null;
        Destroy (gameObject);
    }
	// ----------------------------------------------------------------------
	public override void Open() 
    {
        base.Open();  
        _popupActive=true;
    }

}
