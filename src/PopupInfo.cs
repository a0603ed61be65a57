/*
 * Shows the info popup, which is built from a resource prefab the first time Instance is read and
 * destroyed on Close; its home button goes back to StartGamePopup. Open sets the static
 * PopupActive flag and Close clears it.
 */
using UnityEngine;


public class PopupInfo : UIWindow
{	
	private const string kPopupResourcePath = "UIWindow/PopupInfo"; 
	protected static PopupInfo _instance;
    private static bool _popupActive = false;	
	// ----------------------------------------------------------------------
	public static bool PopupActive
	{ 
	    get 
	    { 
			return _popupActive; 
	    } 
	}

	
	// ----------------------------------------------------------------------
	public static PopupInfo Instance 
	{ 
	    get 
	    { 
	        // After Close destroys the object, Unity's null comparison turns true, so the next
	        // read loads a fresh copy.
	        if (_instance == null) 
			{
				_instance = GameObjectTools.InstanciateFromRessource<PopupInfo>( kPopupResourcePath );
				Debug.Log("Instance + " + _instance);

			}
	        return _instance; 
	    }  
	}


	// ----------------------------------------------------------------------
	
	public static void ShowPopup()
    {	
        Instance.Open();
    }
	
	// ----------------------------------------------------------------------	
	public void HomeButtonClicked()
	{
		// Closes first, then opens the start popup.
		Close ();
		StartGamePopup.ShowPopup();
	}
	// ----------------------------------------------------------------------
    public override void Close() 
    {
        base.Close();
        _popupActive=false;
        Destroy (gameObject);
    }
	// ----------------------------------------------------------------------
	public override void Open() 
    {
        base.Open();  
        _popupActive=true;
    }

}
