/*
 * Runs one shared dialog, either a single OK button or Yes and No buttons, built lazily from a
 * resource prefab. Callers register a static delegate through ShowPopup or Reopen. A button press
 * or Escape calls Dispose, which invokes the yes/no delegate with the result and then the OK
 * delegate, clears both, and closes. Closing destroys the object, so the next call builds it
 * again.
 */
using UnityEngine;


public class PopupMenu : UIWindow
{	
	private const string kPopupResourcePath = "UIWindow/PopupDialog"; 
	
	public delegate void PopupMenuClickDelegate( bool isYes );
	public delegate void PopupMenuOkDelegate();
	
	protected static PopupMenu _instance;
    private static bool _popupActive = false;	
	/// <summary>
	/// Static, so a delegate registered before Instance is rebuilt still reaches the new dialog;
	/// Dispose sets both events to null after invoking them.
	/// </summary>
	private static event PopupMenuClickDelegate _clickEvent;
	private static event PopupMenuOkDelegate _clickOkEvent;
		
	[SerializeField] string _titleLabel;
	[SerializeField] UILabel _contentLabel = null;
	[SerializeField] GameObject _twoButtonParent = null;
	[SerializeField] GameObject _oneButtonParent = null;	
	private bool _oneButtonMode;
	
	// ----------------------------------------------------------------------
	public static bool PopupActive
	{ 
	    get 
	    { 
			return _popupActive; 
	    } 
	}

	
	// ----------------------------------------------------------------------
	public static PopupMenu Instance 
	{ 
	    get 
	    { 
	        if (_instance == null) 
			{
				_instance = GameObjectTools.InstanciateFromRessource<PopupMenu>( kPopupResourcePath );
				_instance.name = "PopupMenuSingleton";
			}
	        return _instance; 
	    }  
	}
	
	// ----------------------------------------------------------------------
	public static bool IsValid() 
	{
		// Tells whether a dialog exists without creating one, which reading Instance would do.
		return _instance != null;
	}
	
	// ----------------------------------------------------------------------
	
	private void Init(  string title, string content, bool oneButtonMode )
    {		
		_contentLabel.text = content;
		// Exactly one button group is active; the stored mode also picks which button Open and
		// Update focus.
		_twoButtonParent.SetActive( !oneButtonMode );
		_oneButtonParent.SetActive( oneButtonMode );
		
		_oneButtonMode = oneButtonMode;
    }
	// ----------------------------------------------------------------------
	protected override void Update() 
    {
		base.Update();
		if(!IsInTransition) {     
			
			// Escape or keypad Enter answers No, so a yes/no delegate receives false and any OK
			// delegate still runs.
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				ClickOnNo();
			}
		}	

		// Whenever focus is lost, the default button, found by the child name ButtonOk or
		// ButtonYes, takes it again.
		if(UICamera.selectedObject == null){
			if(_oneButtonMode) {
				UICamera.selectedObject = _oneButtonParent.transform.Find("ButtonOk").gameObject;	
			}
			else {
				UICamera.selectedObject = _twoButtonParent.transform.Find("ButtonYes").gameObject;
			}
		}    
	}
	// ----------------------------------------------------------------------
	
	public void Reopen(  string title, string content, PopupMenuClickDelegate delegateEvent ) 
	{
		// Reopen always uses two-button mode and adds to any delegate already registered instead
		// of replacing it.
		var oneButtonMode = false;
		_clickEvent += delegateEvent;
		Init( title, content, oneButtonMode );
		Open();
	}

	// ----------------------------------------------------------------------
	
	public static void ShowPopup(  string title, string content )
    {	
		var oneButtonMode = true;
        Instance.Init( title, content, oneButtonMode );
		Instance.Open();
    }

	// ----------------------------------------------------------------------
	
	public static void ShowPopup(  string title, string content, PopupMenuOkDelegate delegateEvent )
    {	
		var oneButtonMode = true;
		// A null delegate is skipped; the dialog still opens with a single OK button.
		if( delegateEvent != null )
			_clickOkEvent += delegateEvent;

        Instance.Init( title, content, oneButtonMode );
		Instance.Open();
    }

	// ----------------------------------------------------------------------
	
	public static void ShowPopup(  string title, string content, PopupMenuClickDelegate delegateEvent )
    {	
		// A handler gives Yes and No buttons; null keeps the single OK button and registers
		// nothing.
		var oneButtonMode = true;
		if( delegateEvent != null )
		{
			_clickEvent += delegateEvent;
			oneButtonMode = false;
		}
		
        Instance.Init( title, content, oneButtonMode );
		Instance.Open();
    }
	
	// ----------------------------------------------------------------------
	private void ClickOnYes()
	{		
		Dispose( true );
	}
	
	// ----------------------------------------------------------------------
	private void ClickOnNo()
	{	
		Dispose( false );
	}

	// ----------------------------------------------------------------------
	private void ClickOnOk()
	{		
		// OK reports false, the same as No.
		Dispose( false );
	}
	
	// ----------------------------------------------------------------------
	public override void Open() 
    {
        base.Open();
        _popupActive=true;
		if(_oneButtonMode) {
			UICamera.selectedObject = _oneButtonParent.transform.Find("ButtonOk").gameObject;	
		}
		else {
			UICamera.selectedObject = _twoButtonParent.transform.Find("ButtonYes").gameObject;
		}
    }
    
	// ----------------------------------------------------------------------
    public override void Close() 
    {
        base.Close();
        _popupActive=false;
		// Only the yes/no event is cleared here; Dispose clears both before it calls Close.
		_clickEvent = null;
        Destroy (gameObject);
    }
	
	// ----------------------------------------------------------------------
	private void Dispose()
	{
		Dispose( false );
	}
	// ----------------------------------------------------------------------
	private void Dispose( bool clickResult )
	{
		// Clears focus, invokes and nulls the yes/no event, then invokes and nulls the OK event,
		// then closes; an event that is null is skipped.
		UICamera.selectedObject = null;
		if( _clickEvent != null )
			_clickEvent.Invoke( clickResult );
		
		_clickEvent = null;

		if( _clickOkEvent != null )
			_clickOkEvent.Invoke( );
		
		_clickOkEvent = null;
		Close();
	}
	

}
