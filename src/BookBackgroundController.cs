/*
 * Holds a clicked flag that each mouse release on the book background flips and broadcasts to
 * listeners. Selecting a question forces the flag back to false.
 */
using UnityEngine;

public class BookBackgroundController : MonoBehaviour
{
	public delegate void OnBookBackgroundClick(bool state);

	public bool isClicked = false;

	static public event OnBookBackgroundClick onBookBackgroundClick;
	
	// Use this for initialization
	void Awake ()
	{
		BookItemController.onQuestionSelected += OnQuestionSelectedHandler;
	}

	void OnDestroy ()
	{
		BookItemController.onQuestionSelected -= OnQuestionSelectedHandler;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnMouseDown()
	{

	}
	
	void OnMouseUp()
	{
		isClicked = !isClicked;

		if(onBookBackgroundClick != null)
		{
			onBookBackgroundClick(isClicked);
		}
	}

	/// <summary>
	/// The event fires even when the state does not change, so listeners are notified on every
	/// call.
	/// </summary>
	public void SetClickState(bool state)
	{
		isClicked = state;
		
		if(onBookBackgroundClick != null)
		{
			onBookBackgroundClick(isClicked);
		}
	}

	private void OnQuestionSelectedHandler(string question)
	{
		SetClickState (false);
	}
}
