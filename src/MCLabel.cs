/*
 * Shows upper-cased messages on a label and moves it through four Animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MCLabel : MonoBehaviour {
	public Text text;
	
	Animator animator;
	
	void Awake() {
		animator = GetComponent<Animator>();
	}
	
	void ResetAllTriggers() {
		// All four triggers are cleared first, so a trigger left over from an earlier call cannot
		// fire after the newer one.
		animator.ResetTrigger("Show");
		animator.ResetTrigger("Hide");
		animator.ResetTrigger("QuickShow");
		animator.ResetTrigger("QuickHide");
	}
	
	void SetTrigger(string name) {
		ResetAllTriggers();
		animator.SetTrigger(name);
	}
	
	public void Show(string msg) {
		// The text is localised and set first, then read back and upper-cased, so the case change
		// applies to the localised text.
		text.LocaliseAndSetText(msg);
		string fittedMsg = text.text;
		text.SetText(fittedMsg.ToUpper());
		
		SetTrigger("Show");
	}
	
	public void Hide() {
		SetTrigger("Hide");
	}
	
	public void QuickHide() {
		SetTrigger("QuickHide");
	}

	public void QuickShow() {
		SetTrigger("QuickShow");
	}
}
