/*
 * Tutorial buttons advance the tutorial or run its fade-out as a coroutine on this component,
 * which stops if this object is deactivated.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class GuiTutorialScreenButtons : MonoBehaviour
{
	public void NextButton( ){
		ScreenManager.Instance.TutorialScreen.LoadNextTutorialScreen();
	}
	

	public void CloseButton( ){
		StartCoroutine(CloseFadeCo());
	}
	
	IEnumerator CloseFadeCo(){
		yield return StartCoroutine(ScreenManager.Instance.TutorialScreen.FadeOutCo());
	}
}
