/*
 * Turns left and right navigation moves on the carousel into previous and next item requests on
 * the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using QUAVITO;
using static Bullsi;

public class CarouselUI : MonoBehaviour, IDragHandler, IMoveHandler, IBeginDragHandler, IEndDragHandler
{
	public CarouselController carouselController;
	
	public void OnMove(AxisEventData eventData)
	{
		// Up, down and no-direction moves fall through without any call.
		if(eventData.moveDir == MoveDirection.Left)
		{
			carouselController.PrevItemButtonPushed();
			return;
		}
		else if(eventData.moveDir == MoveDirection.Right)
		{
			carouselController.NextItemButtonPushed();
			return;
		}
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		
	}
}
