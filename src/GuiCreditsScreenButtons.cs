/*
 * Closes the credits screen together with the settings screen on click, without the
 * click-permission check the achievements screen applies.
 */
using UnityEngine;

public class GuiCreditsScreenButtons : MonoBehaviour
{
    #region GuiCreditsScreenButtons members
	
	#region MonoBehaviour Functions
    #region Button Member Functions
	public void CloseButton()
    {
        ScreenManager.Instance.Hide(ScreenManager.Instance.CreditsScreen);
        ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
	}
    #endregion
    #endregion
	
    #region Private members
    #endregion
    #endregion
}
