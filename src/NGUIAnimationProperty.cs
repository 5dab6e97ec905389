/*
 * Each frame copies value into the UIWidget property named propertyName through reflection, so an
 * animation can drive it. An unknown name logs an error in Start and disables the component.
 */
using System.Reflection;
using UnityEngine;

public class NGUIAnimationProperty : MonoBehaviour {

	private UIWidget widget;
	
	public string propertyName;
	public float value;
	
	private PropertyInfo property;
	
	private void Awake ()
	{
		widget = GetComponent<UIWidget>();
	}
	
	private void Start () 
	{
		property = widget.GetType().GetProperty(propertyName);
		if (property == null) {
			Debug.LogError ("Property '" + propertyName + "' not found" );
			enabled = false;
		}
	}
	
	private void Update () {
		property.SetValue(widget, value, null);
	}
}
