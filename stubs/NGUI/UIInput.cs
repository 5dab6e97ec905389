// Stand-in for NGUI 2's UIInput: an input field that only holds its text.
using UnityEngine;

public class UIInput : MonoBehaviour {
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
