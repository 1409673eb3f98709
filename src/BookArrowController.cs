/*
 * Represents one page-turn arrow, tagged LEFT or RIGHT. On mouse release it raises a static click
 * event carrying its tag, and it shows or hides itself when BookContentManager reports whether
 * earlier or later pages exist.
 */
using UnityEngine;

public class BookArrowController : MonoBehaviour
{
	public delegate void OnBookArrowClick(BookArrowTag tag);

	public enum BookArrowTag
	{
		LEFT,
		RIGHT
	}

	public BookArrowTag arrowTag;

	static public event OnBookArrowClick onBookArrowClick;

	// Use this for initialization
	void Awake ()
	{
		BookContentManager.onPageNumberChanged += OnPageNumberChangedHandler;
	}

	void OnDestroy ()
	{
		BookContentManager.onPageNumberChanged -= OnPageNumberChangedHandler;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnMouseUp()
	{
		if(onBookArrowClick != null)
		{
			onBookArrowClick(arrowTag);
		}

		Debug.Log ("Arrow: " + arrowTag.ToString () + " clicked");
	}

	/// <summary>
	/// The flags come from BookContentManager.DrawContexts. Deactivating the object also stops it
	/// from receiving mouse events, yet it stays subscribed because OnDestroy does not run.
	/// </summary>
	private void OnPageNumberChangedHandler(bool left, bool right)
	{
		if(arrowTag == BookArrowTag.LEFT)
		{
			this.gameObject.SetActive (left);
		}
		else if(arrowTag == BookArrowTag.RIGHT)
		{
			this.gameObject.SetActive (right);
		}
	}
}
