/*
 * Lays out the current chapter across eight page slots of a flipping book, with pageNo as the page
 * in the left top slot. Chapters come from DataWrapper.CreateChapter, either "topics" or a
 * selected topic id, and always open at page 0. While a slab swap runs, _is_swapping makes topic
 * changes be ignored and colliders stay off. On completion pageNo moves by two in the reported
 * direction and the slots are redrawn. After each draw, listeners learn whether earlier or later
 * pages exist.
 */
using UnityEngine;

public class BookContentManager : MonoBehaviour
{
	public delegate void OnPageNumberChanged(bool left, bool right);
	
	public int pageNo;
	public Chapter chapter;

	public BookContextController[] contexts;

	private bool _is_swapping;

	static public event OnPageNumberChanged onPageNumberChanged;
	
	// Use this for initialization
	void Awake ()
	{
		BookItemController.onTopicSelected += OnTopicSelectedHandler;
		BookSlabController.onSlabSwapStart += OnSlabStartHandler;
		BookSlabController.onSlabSwapComplete += OnSlabCompleteHandler;
	}

	void OnDestroy ()
	{
		BookItemController.onTopicSelected -= OnTopicSelectedHandler;
		BookSlabController.onSlabSwapStart -= OnSlabStartHandler;
		BookSlabController.onSlabSwapComplete -= OnSlabCompleteHandler;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Unlike ShowTopics, Initialize ignores _is_swapping and leaves every collider off.
	/// </summary>
	public void Initialize()
	{
		pageNo = 0;

		chapter = DataWrapper.CreateChapter ("topics");

		DrawContexts (chapter);
		UpdateContextColliders (false);
	}

	public void ShowTopics()
	{
		if(_is_swapping)
		{
			return;
		}

		pageNo = 0;
		chapter = DataWrapper.CreateChapter ("topics");
		
		DrawContexts (chapter);
		UpdateContextColliders (true);
	}

	public void SetUp( bool is_up )
	{
		if (is_up)
		{
			this.UpdateContextColliders (true);
		}
		else
		{
			this.UpdateContextColliders (false);
		}
	}
	
	private void DrawContexts(Chapter chapter)
	{
		if(chapter == null)
		{
			Debug.LogError ("Book Content Manager: invalid chapter");
			return;
		}
		
		for(int i=0;i<contexts.Length;++i)
		{
			int page_no = this.GetPageNumber( contexts[i] );
			
			// Slots whose page falls outside the chapter are emptied. At pageNo 0, for example,
			// LT_DOWN maps to -1 and is cleared.
			if(page_no >= 0 && page_no < chapter.pages.Length)
			{
				contexts[i].DrawPage( chapter.pages[page_no] );
			}
			else
			{
				contexts[i].cleanChildren();
			}
		}
		
		if(onPageNumberChanged != null)
		{
			// Left is true only past the first spread, and right is true when page pageNo+2, the
			// next spread's left page, exists. With 4 pages, pageNo 0 gives 2<4, so right is true;
			// pageNo 2 gives 4>=4, so right is false.
			bool left = pageNo <= 0 ? false : true;
			bool right = pageNo + 2 >= chapter.pages.Length ? false : true;
			
			onPageNumberChanged(left, right);
		}
	}
	
	/// <summary>
	/// With enableTop set, only the LT_UP and RT_UP slots get colliders; every other slot, or all
	/// slots when it is false, is switched off.
	/// </summary>
	private void UpdateContextColliders(bool enableTop)
	{
		for(int i=0;i<contexts.Length;++i)
		{
			if(enableTop)
			{
				if(contexts[i].contextTag == BookContextController.ContextTag.LT_UP || contexts[i].contextTag == BookContextController.ContextTag.RT_UP)
				{
					contexts[i].SetColliders(true);
				}
				else
				{
					contexts[i].SetColliders(false);
				}
			}
			else
			{
				contexts[i].SetColliders(false);
			}
		}
	}
	
	/// <summary>
	/// Left-side slots count downward from pageNo and right-side slots count upward. At pageNo 4
	/// the mapping is LT_UP 4, LT_DOWN 3, LB_UP 2, LB_DOWN 1, RT_UP 5, RT_DOWN 6, RB_UP 7, RB_DOWN
	/// 8. Any other tag returns -1, which DrawContexts clears.
	/// </summary>
	private int GetPageNumber(BookContextController context)
	{
		switch(context.contextTag)
		{
		case BookContextController.ContextTag.LT_UP: return pageNo;
		case BookContextController.ContextTag.LT_DOWN: return pageNo - 1;
		case BookContextController.ContextTag.LB_UP: return pageNo - 2;
		case BookContextController.ContextTag.LB_DOWN: return pageNo - 3;
		case BookContextController.ContextTag.RT_UP: return pageNo + 1;
		case BookContextController.ContextTag.RT_DOWN: return pageNo + 2;
		case BookContextController.ContextTag.RB_UP: return pageNo + 3;
		case BookContextController.ContextTag.RB_DOWN: return pageNo + 4;
		default: break;
		}
		
		return -1;
	}
	
	private void OnTopicSelectedHandler(string topic)
	{
		if(_is_swapping)
		{
			return;
		}

		pageNo = 0;
		chapter = DataWrapper.CreateChapter (topic);
		
		DrawContexts (chapter);
		UpdateContextColliders (true);
	}

	private void OnSlabStartHandler(string msg)
	{
		this._is_swapping = true;
		this.UpdateContextColliders (false);
	}
	
	private void OnSlabCompleteHandler(string msg)
	{
		// Any message other than "left" or "right" redraws without moving pageNo.
		if(msg == "left")
		{
			pageNo -= 2;
		}
		else if(msg == "right")
		{
			pageNo += 2;
		}
		
		DrawContexts (chapter);
		UpdateContextColliders (true);

		this._is_swapping = false;
	}
}
