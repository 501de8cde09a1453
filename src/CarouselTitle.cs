/*
 * Carousel title whose title and subtitle labels are filled from the item; it is shown and hidden
 * through the animator's IsShowing bool.
 */
using UnityEngine;
using UnityEngine.UI;

using QUAVITO;

public class CarouselTitle : MonoBehaviour
{
	public UnityEngine.UI.Text titleLabel;
	public UnityEngine.UI.Text subTitleLabel;

	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();

		var cv = GetComponent<CanvasGroup>();

		// The canvas group starts fully transparent, so the title is invisible until something
		// changes its alpha.
		cv.alpha = 0;
	}

	public void ConfigureWithItem(CarouselItem item)
	{
		titleLabel.LocaliseAndSetText(item.Title());
		subTitleLabel.LocaliseAndSetText(item.SubTitle());
	}

	public bool isShowing () 
	{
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
