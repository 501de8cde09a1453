using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stages the menu has opened, the last one on top. Only the top stage is active: it is told
/// that it will gain and has gained focus as it comes to the top, and the one it replaces that it
/// lost focus before it is put away.
/// </summary>
public class CarouselStack
{
    public delegate void CarouselStackEvent(CarouselStack stack, CarouselStage carousel);

    public CarouselStackEvent carouselWillGainFocus;
    public CarouselStackEvent carouselGainedFocus;
    public CarouselStackEvent carouselLostFocus;

    private List<CarouselStage> stack = new List<CarouselStage>();

    public int Count
    {
        get { return stack.Count; }
    }

    public CarouselStage TopCarousel
    {
        get { return (stack.Count > 0) ? stack[stack.Count - 1] : null; }
    }

    public bool ContainsCarousel(CarouselStage carousel)
    {
        return stack.Contains(carousel);
    }

    public void SetStack(CarouselStage[] carousels)
    {
        LoseFocus(TopCarousel);
        stack = new List<CarouselStage>(carousels);
        GainFocus(TopCarousel);
    }

    public void Push(CarouselStage carousel)
    {
        LoseFocus(TopCarousel);
        stack.Add(carousel);
        GainFocus(carousel);
    }

    public void Pop()
    {
        if (stack.Count == 0)
        {
            return;
        }

        LoseFocus(TopCarousel);
        stack.RemoveAt(stack.Count - 1);
        GainFocus(TopCarousel);
    }

    public void PopToCarousel(CarouselStage carousel)
    {
        if (!stack.Contains(carousel) || TopCarousel == carousel)
        {
            return;
        }

        LoseFocus(TopCarousel);
        while (TopCarousel != carousel)
        {
            stack.RemoveAt(stack.Count - 1);
        }
        GainFocus(carousel);
    }

    private void LoseFocus(CarouselStage carousel)
    {
        if (carousel == null)
        {
            return;
        }

        if (carouselLostFocus != null)
        {
            carouselLostFocus(this, carousel);
        }
        carousel.gameObject.SetActive(false);
    }

    private void GainFocus(CarouselStage carousel)
    {
        if (carousel == null)
        {
            return;
        }

        if (carouselWillGainFocus != null)
        {
            carouselWillGainFocus(this, carousel);
        }

        carousel.gameObject.SetActive(true);
        var animator = carousel.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("stage_in_focus");
        }

        if (carouselGainedFocus != null)
        {
            carouselGainedFocus(this, carousel);
        }
    }
}
