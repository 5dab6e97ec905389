/*
 * Turns drags and presses on its collider into carousel steps and category clicks. Each drag event
 * raises one step left or right by the sign of its x movement. A release after less than 25 units
 * of total drag raycasts under the mouse for an object tagged ListCategory.
 */
using UnityEngine;

public class ListCategoriesController : MonoBehaviour {
	
	private float clickDelta 	= 0;
	
	public event ListScreen.DragElementTransitionHandler 	OnCarruselDrag;
	public event ListScreen.ListClickHandler 				OnListCategoryClicked;
	
	public bool Enabled {
		set { collider.enabled = value; }
	}
	
	private void OnDrag(Vector2 delta) {
		
		clickDelta				+= Mathf.Abs(delta.x);
		// A drag with x exactly 0 counts as Right.
		if (delta.x < 0){
			if (OnCarruselDrag != null) OnCarruselDrag(ListScreen.CarruselDirection.Left, 1);
		} else if (OnCarruselDrag != null) OnCarruselDrag(ListScreen.CarruselDirection.Right, 1);
	}
	
	private void OnPress(bool isDown) {
		
		if (!isDown){
			if (clickDelta < 25){
				Ray mouseRay 			= Camera.main.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit hit;
				bool anyHit 			= Physics.Raycast(mouseRay, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default"));
				
				if (anyHit && "ListCategory" == hit.transform.tag) {
					
					if (this.OnListCategoryClicked != null) OnListCategoryClicked(hit.transform.gameObject);
				}
			}

		} else {
			clickDelta				= 0;	
		}

	}
}
