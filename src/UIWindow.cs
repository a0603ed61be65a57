using UnityEngine;

/// base class for UIWindow management
public class UIWindow : MonoBehaviour
{
    // current window state
    private WindowState _windowState;

    // retrieve current window state
    protected WindowState CurrentWindowState { get { return _windowState; } }

    // start
    protected virtual void Start()
    {
        // make sure we have up-to-date values
        UpdateHUD();
    }

    /// interface to know if window is in transition
    public bool IsInTransition { get { return _windowState == WindowState.Opening || _windowState == WindowState.Closing; } }
    /// interface to know if window is visible (opened or opening)
    public bool IsOpenedOrOpening { get { return _windowState == WindowState.Opening || _windowState == WindowState.Opened; } }
    /// interface to know if window is not visible (closed or closing)
    public bool IsClosedOrClosing { get { return _windowState == WindowState.Closed || _windowState == WindowState.Closing; } }
    /// interface to know if window is opened
    public bool IsOpened { get { return _windowState == WindowState.Opened; } }
    /// interface to know if window is closed
    public bool IsClosed { get { return _windowState == WindowState.Closed; } }

    /// retrieves states
	public WindowState GetWindowState()
	{
		return _windowState;
	}

    /// reset
    public virtual void Reset()
    {
        // reset state
        _windowState = WindowState.Closed;
    }

    /// open
    public virtual void Open()
    {
        // update state
        _windowState = WindowState.Opening;
        
        // make sure the window is active
        gameObject.SetActive(true);

        // make sure we update the hud label
        UpdateHUD();
        
        
        // Sets the shared popup flag; any window's Close clears it again, whichever window opened
        // it.
        ManagerSingleton<PopupManager>.Instance.PopupActive = true;
    }

    /// close
    public virtual void Close()
    {
        // update state
        _windowState = WindowState.Closing;
        
        ManagerSingleton<PopupManager>.Instance.PopupActive = false;
    }

    /// update window transition
    public virtual void UpdateTransition()
    {
    }

    /// check if transition to state is finished
    public virtual bool IsTransitionFinished()
    {
        // The base window has no animation, so a transition finishes on the first Update after
        // Open or Close.
        return true;
    }

    /// end transition into current window state
    public virtual void EndTransition()
    {
        // update window state
        switch (_windowState)
        {
            // Only Opening and Closing advance; calling this while Opened or Closed changes
            // nothing.
            case WindowState.Opening:
                _windowState = WindowState.Opened;
                break;
            case WindowState.Closing:
                // Deactivating also stops this Update, so only Open, which reactivates the object,
                // brings the window back.
                _windowState = WindowState.Closed;

                // deactivate windows
                gameObject.SetActive(false);
                break;
        }
    }

    // update
    protected virtual void Update()
    {
        // update window transition
        if (IsInTransition)
        {
            // The transition is stepped before the finish check, so a subclass sees at least one
            // UpdateTransition per state change.
            UpdateTransition();
            if (IsTransitionFinished())
            {
                EndTransition();
            }
        }
    }

    /// update the HUD representation
    public virtual void UpdateHUD()
    {
    }
}
