using UnityEngine;
using OBDAVIA;
/// <summary>
/// The fields are assigned but the shown methods never use them.
/// </summary>
public class DemoTest : MonoBehaviour {
	public DarwinVideoController darwin;
	public BookBackgroundController back;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseUp () {
	}
}
