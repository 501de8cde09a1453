using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using QUAVITO;

public class BullsiButton : MonoBehaviour, 	ISelectHandler, ISubmitHandler, IPointerClickHandler
{
	public AudioClip selectSFXClip;
	
	// sfx for activating the button and performing code on the underlying controller
	public AudioClip submitSFXClip;
	AudioSource audioSource;


	public virtual void Awake()
	{
		// Each button adds its own AudioSource on Awake.
		if(audioSource == null)
		{
			audioSource = this.gameObject.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		PlayTimeIndependentSFX(selectSFXClip);
	}

	public void OnSubmit(BaseEventData eventData)
	{
		PlayTimeIndependentSFX(submitSFXClip);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		PlayTimeIndependentSFX(submitSFXClip);
	}

	// its very likely that a button's sound effect will be played right before the Time.timeScale variable is changed
	// this prevents the sound effect from playing, so this method allows a sound effect to be played regardless of 
	// Unity's time scale on the main thread

	void PlayTimeIndependentSFX(AudioClip sfx)
	{
		if(sfx == null)
		{
			return;
		}
		
		var timeScale = Time.timeScale;
		// Time scale is forced to 1 just for this call and then put back as it was.
		Time.timeScale = 1;
		
		audioSource.PlayOneShot(sfx);
		
		Time.timeScale = timeScale;
	}
}
