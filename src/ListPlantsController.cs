/*
 * Turns horizontal drags on its collider into carousel movement. currentDelta is a signed offset
 * kept across presses. Each drag adds to it and forwards the raw x, and each time it reaches
 * maxDelta in either direction one step is taken off and a one-step transition is raised.
 * clickDelta, reset on each press, tells a tap from a drag on release: a tap raycasts for a
 * ListPlant-tagged object, and a drag reports the direction of the remaining offset. AddDelta
 * pushes an offset through the same threshold.
 */
using UnityEngine;

public class ListPlantsController : MonoBehaviour {
	
	private float currentDelta	= 0;
	private float clickDelta	= 0;
	
	public float maxDelta		= 400;
	
	public event ListScreen.DragElementTransitionHandler 	OnCarrouselTransition;
	public event ListScreen.DragHandler 	OnCarrouselDrag;
	public event ListScreen.DragElementTransitionHandler 	OnCarrouselDragFinished;
	public event ListScreen.ListClickHandler 				OnListPlantClicked;
	
	public bool Enabled {
		set { collider.enabled = value; }
	}
	
	private void OnDrag(Vector2 delta) {
			
		currentDelta		+= delta.x;
		clickDelta			+= Mathf.Abs(delta.x);
		
		if (OnCarrouselDrag != null) OnCarrouselDrag(delta.x);
		
		// Only one step is taken per call: with maxDelta 400, an offset of 350 plus a drag of 80
		// becomes 30 and raises Right.
		if (currentDelta <= -maxDelta) {
			
			currentDelta		+= maxDelta;
			
			if (OnCarrouselTransition != null) OnCarrouselTransition(ListScreen.CarruselDirection.Left, 1);
			
		} else if (currentDelta >= maxDelta){
			
			currentDelta 		-= maxDelta;
			
			if (OnCarrouselTransition != null) OnCarrouselTransition(ListScreen.CarruselDirection.Right, 1);
		}
	}
	
	private void OnPress(bool isDown) {
		
		if (!isDown){
			
			if (clickDelta < 25){
				Ray mouseRay 			= Camera.main.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit hit;
				bool anyHit 			= Physics.Raycast(mouseRay, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default"));
				
				if (anyHit && "ListPlant" == hit.transform.tag) {
					
					if (this.OnListPlantClicked != null) OnListPlantClicked(hit.transform.gameObject);
				}
			} else {
				
				// A remaining offset of exactly 0 reports Right.
				if (currentDelta < 0){
					if (OnCarrouselDragFinished != null) OnCarrouselDragFinished(ListScreen.CarruselDirection.Left, 1);
				} else {
					if (OnCarrouselDragFinished != null) OnCarrouselDragFinished(ListScreen.CarruselDirection.Right, 1);
				}
			}

		} else {
			clickDelta				= 0;	
		}

	}
	
	public void AddDelta(float delta) {
		currentDelta		+= delta;
		
		if (currentDelta <= -maxDelta) {
			
			currentDelta		+= maxDelta;
			
			if (OnCarrouselTransition != null) OnCarrouselTransition(ListScreen.CarruselDirection.Left, 1);
			
		} else if (currentDelta >= maxDelta){
			
			currentDelta 		-= maxDelta;
			
			if (OnCarrouselTransition != null) OnCarrouselTransition(ListScreen.CarruselDirection.Right, 1);
		}
	}
	
	
}
