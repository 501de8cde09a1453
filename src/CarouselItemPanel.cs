/*
 * Base carousel panel that fills an optional description and shows or hides itself through the
 * animator's IsShowing bool; subclasses override ConfigureWithItem and usually call this version
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

using QUAVITO;
using QUAVITO.DataIO;

public class CarouselItemPanel : MonoBehaviour
{
	public UnityEngine.UI.Text descriptionText;

	public GameObject primaryButton;

	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public virtual void ConfigureWithItem(CarouselItem item)
	{
		if(descriptionText != null)
		{
			descriptionText.LocaliseAndSetText(item.Description());
		}
	}

	public virtual GameObject PrimaryButton()
	{
		return primaryButton;
	}

	public bool isShowing () 
	{
		// Reads the animator parameter, so it reflects the last Show or Hide request.
		return animator.GetBool("IsShowing");
	}
	
	public void Show() 
	{
		animator.SetBool("IsShowing", true);
	}

	public void Hide() 
	{
		animator.SetBool("IsShowing", false);
	}
}
