using UnityEngine;

/// <summary>
/// Data must load in Awake so the content manager can read it in Start, which runs after every
/// Awake.
/// </summary>
public class RootInit : MonoBehaviour {
	public BookContentManager bookContentMgr;
	void Awake () {
		DataWrapper.Initialize ();
	}
	// Use this for initialization
	void Start () {
		bookContentMgr.Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
