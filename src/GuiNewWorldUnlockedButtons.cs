/*
 * Plays the world-entry sound and hides the new-world notice.
 */
using UnityEngine;

public class GuiNewWorldUnlockedButtons : MonoBehaviour
{
	
	public void OkayButton( ){
		AudioManagerMono.Instance.PlayEnterNextWorldSound();
		ScreenManager.Instance.NewWorldUnlockedScreen.Hide();
	}
}
