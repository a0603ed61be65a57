/*
 * Singleton that shows the no-connection and exit-confirmation popups through PopupMenu and routes
 * their answers. Closing the no-connection popup or declining exit returns to StartGamePopup,
 * while confirming stops analytics and quits.
 */
using UnityEngine;

/// <summary>
/// Popup manager singleton
/// </summary>
public class PopupManager : ManagerSingleton<PopupManager>
{
    public bool PopupActive { get; set; }
    
    #region Members
    private PopupMenu.PopupMenuOkDelegate _closePopupMenuOkDelegate;
    #endregion

    #region Methods
    /// Awake.
    protected override void Awake()
    {
        base.Awake();

        // The delegate is built once here after base.Awake, so ShowNoInterConnectionPopup relies
        // on Awake having run.
        _closePopupMenuOkDelegate = new PopupMenu.PopupMenuOkDelegate(ClosePopupDelegate);
    }

    public void ShowNoInterConnectionPopup()
    {
        PopupMenu.ShowPopup(null, "No Internet Connection", _closePopupMenuOkDelegate);
    }
    
    public void ShowExitPopup()
    {
        PopupMenu.ShowPopup(null, "Are you sure you want to exit?", ConfirmExit);
    }
    
    private void ClosePopupDelegate()
    {
        StartGamePopup.ShowPopup();
    }
    
    private void ConfirmExit(bool isYes)
    {
        if(isYes)
        {
            Logger.Log("Exiting App and stoping Analytics.", string.Empty);
            Analytics.AnalyticsStop();
            Application.Quit();
        }
        else
        {
            StartGamePopup.ShowPopup();
        }
    }
    #endregion
}
