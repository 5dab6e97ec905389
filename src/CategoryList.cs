/*
 * Lays out a horizontal bar once at start: the center sprite keeps its width, two green pieces
 * flank it so center plus greens span greenWidth, and two white pieces extend outward so the whole
 * bar spans the width read from interfaceWidthReference.
 */
using UnityEngine;

public class CategoryList : MonoBehaviour {

	public Transform interfaceWidthReference;

	public UISlicedSprite center;

	public UISlicedSprite leftGreen;
	public UISlicedSprite rightGreen;
	
	public UISlicedSprite leftWhite;
	public UISlicedSprite rightWhite;

	public float greenWidth = 348;
	
	private void Start() {

		float iWidth 	= interfaceWidthReference.transform.localScale.x;
		float cWidth 	= center.transform.localScale.x;

		// Each green side gets half of what greenWidth leaves after the center, and each white
		// side gets half of what the interface width leaves after greenWidth. For example,
		// interface 1024, center 100 and greenWidth 348 give greens of 124 and whites of 338.
		float gWidth 	= (greenWidth - cWidth) / 2.0f;
		float wWidth 	= (iWidth - greenWidth) / 2;

		leftGreen.transform.localPosition 	= new Vector3(-cWidth / 2.0f, 0, 0);
		rightGreen.transform.localPosition 	= new Vector3(cWidth / 2.0f, 0, 0);

		leftGreen.transform.localScale		= new Vector3(gWidth, leftGreen.transform.localScale.y, leftGreen.transform.localScale.z);
		rightGreen.transform.localScale		= new Vector3(gWidth, rightGreen.transform.localScale.y, rightGreen.transform.localScale.z);

		// Whites start at the outer edge of the greens, e.g. -50 - 124 = -174 on the left.
		leftWhite.transform.localPosition 	= new Vector3(leftGreen.transform.localPosition.x - leftGreen.transform.localScale.x, 0, 0);
		rightWhite.transform.localPosition 	= new Vector3(rightGreen.transform.localPosition.x + rightGreen.transform.localScale.x, 0, 0);

		leftWhite.transform.localScale		= new Vector3(wWidth, leftWhite.transform.localScale.y, leftWhite.transform.localScale.z);
		rightWhite.transform.localScale		= new Vector3(wWidth, rightWhite.transform.localScale.y, rightWhite.transform.localScale.z);
	}
	
}
