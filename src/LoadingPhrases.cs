using UnityEngine;
using System.Collections;

/// <summary>
/// Shows each phrase for 2 seconds in order and restarts from the first one when Loop is set.
/// </summary>
public class LoadingPhrases : MonoBehaviour {
	public string[] Phrases;
	public bool Loop = false;
	private UILabel label_loadingPhrase;
	private int phrasePos;
	
	void Awake(){
		label_loadingPhrase = GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Stops any running cycle so that re-enabling restarts at the first phrase rather than running
	/// two loops.
	/// </summary>
	void OnEnable(){
		StopCoroutine("CyclePhrasesCo");
		StartCoroutine("CyclePhrasesCo");
	}
	
	private IEnumerator CyclePhrasesCo(){
		phrasePos = 0;
		// With an empty Phrases array the label keeps its text, and Loop does not restart the cycle.
		while(phrasePos < Phrases.Length){
			label_loadingPhrase.text = Phrases[phrasePos];
			yield return new WaitForSeconds(2);
			phrasePos++;
		}
		
		if(Loop == true && Phrases.Length > 0){
			StartCoroutine("CyclePhrasesCo");	
		}
		
	}
}
