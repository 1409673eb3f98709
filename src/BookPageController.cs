/*
 * Tracks which of four page slots this sprite occupies. On every slab swap it moves the page one
 * step around a ring of slots, sets its sprite sorting order and re-tags its two context children
 * for the new slot. A right message steps LEFT_TOP to LEFT_BOTTOM to RIGHT_BOTTOM to RIGHT_TOP and
 * back, and a left message runs the same ring the other way. Every page listens to the same static
 * event, so all pages shift together on each swap.
 */
using UnityEngine;

public class BookPageController : MonoBehaviour {

    public enum PageTag
    {
        LEFT_TOP,
        RIGHT_TOP,
        LEFT_BOTTOM,
        RIGHT_BOTTOM
    }

    public PageTag pageTag;
    /// <summary>
    /// Must hold a context for both tags of the current slot, for example LT_UP and LT_DOWN while
    /// the page is on LEFT_TOP.
    /// </summary>
    public BookContextController[] contents;

    void Awake()
    {
        BookSlabController.onSlabSwap += this.OnSlabSwapHandler;
    }

    void OnDestroy()
    {
        // The event is static, so without this removal it would keep calling a destroyed page.
        BookSlabController.onSlabSwap -= this.OnSlabSwapHandler;
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Returns the first context whose tag equals t. If none matches, it logs the tag and returns
    /// null, and every caller below then calls SetContextTag on that result, so a missing tag stops
    /// the handler with an exception.
    /// </summary>
    private BookContextController GetContext(BookContextController.ContextTag t)
    {
        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i].contextTag == t)
            {
                return contents[i];
            }
        }

        Debug.LogError(t);
        return null;
    }

    private void OnSlabSwapHandler(string msg)
    {
        // Any message other than right or left leaves the page as it is.
        if (msg == "right")
        {
            switch (pageTag)
            {
                // Top slots get sorting order 7 and bottom slots 4; since a higher order is drawn
                // in front, top pages cover bottom ones.
                case PageTag.LEFT_TOP: pageTag = PageTag.LEFT_BOTTOM;
                    GetComponent<SpriteRenderer>().sortingOrder = 4;
                    // A move within one side keeps each context's UP or DOWN half, while a move
                    // across sides swaps them; for example, LB_UP becomes RB_DOWN.
                    GetContext(BookContextController.ContextTag.LT_UP).SetContextTag(BookContextController.ContextTag.LB_UP);
                    GetContext(BookContextController.ContextTag.LT_DOWN).SetContextTag(BookContextController.ContextTag.LB_DOWN);
                    break;
                case PageTag.LEFT_BOTTOM: pageTag = PageTag.RIGHT_BOTTOM;
                    GetComponent<SpriteRenderer>().sortingOrder = 4;
                    // The first call re-tags LB_UP to RB_DOWN before LB_DOWN is looked up. The new
                    // tag belongs to another slot, so the second lookup still finds the right
                    // context.
                    GetContext(BookContextController.ContextTag.LB_UP).SetContextTag(BookContextController.ContextTag.RB_DOWN);
                    GetContext(BookContextController.ContextTag.LB_DOWN).SetContextTag(BookContextController.ContextTag.RB_UP);
                    break;
                case PageTag.RIGHT_TOP: pageTag = PageTag.LEFT_TOP;
                    GetComponent<SpriteRenderer>().sortingOrder = 7;
                    GetContext(BookContextController.ContextTag.RT_UP).SetContextTag(BookContextController.ContextTag.LT_DOWN);
                    GetContext(BookContextController.ContextTag.RT_DOWN).SetContextTag(BookContextController.ContextTag.LT_UP);
                    break;
                case PageTag.RIGHT_BOTTOM: pageTag = PageTag.RIGHT_TOP;
                    GetComponent<SpriteRenderer>().sortingOrder = 7;
                    GetContext(BookContextController.ContextTag.RB_UP).SetContextTag(BookContextController.ContextTag.RT_UP);
                    GetContext(BookContextController.ContextTag.RB_DOWN).SetContextTag(BookContextController.ContextTag.RT_DOWN);
                    break;
            }
        }
        else if (msg == "left")
        {
            switch (pageTag)
            {
                case PageTag.LEFT_TOP: pageTag = PageTag.RIGHT_TOP;
                    GetComponent<SpriteRenderer>().sortingOrder = 7;
                    GetContext(BookContextController.ContextTag.LT_UP).SetContextTag(BookContextController.ContextTag.RT_DOWN);
                    GetContext(BookContextController.ContextTag.LT_DOWN).SetContextTag(BookContextController.ContextTag.RT_UP);
                    break;
                case PageTag.LEFT_BOTTOM: pageTag = PageTag.LEFT_TOP;
                    GetComponent<SpriteRenderer>().sortingOrder = 7;
                    GetContext(BookContextController.ContextTag.LB_UP).SetContextTag(BookContextController.ContextTag.LT_UP);
                    GetContext(BookContextController.ContextTag.LB_DOWN).SetContextTag(BookContextController.ContextTag.LT_DOWN);
                    break;
                case PageTag.RIGHT_TOP: pageTag = PageTag.RIGHT_BOTTOM;
                    GetComponent<SpriteRenderer>().sortingOrder = 4;
                    GetContext(BookContextController.ContextTag.RT_UP).SetContextTag(BookContextController.ContextTag.RB_UP);
                    GetContext(BookContextController.ContextTag.RT_DOWN).SetContextTag(BookContextController.ContextTag.RB_DOWN);
                    break;
                case PageTag.RIGHT_BOTTOM: pageTag = PageTag.LEFT_BOTTOM;
                    GetComponent<SpriteRenderer>().sortingOrder = 4;
                    GetContext(BookContextController.ContextTag.RB_UP).SetContextTag(BookContextController.ContextTag.LB_DOWN);
                    GetContext(BookContextController.ContextTag.RB_DOWN).SetContextTag(BookContextController.ContextTag.LB_UP);
                    break;
            }
        }
    }

    private void Refresh()
    {
        switch (pageTag)
        {
            case PageTag.LEFT_TOP: GetComponent<SpriteRenderer>().sortingOrder = 7; break;
            case PageTag.LEFT_BOTTOM: GetComponent<SpriteRenderer>().sortingOrder = 4; break;
            case PageTag.RIGHT_TOP: GetComponent<SpriteRenderer>().sortingOrder = 7; break;
            case PageTag.RIGHT_BOTTOM: GetComponent<SpriteRenderer>().sortingOrder = 4; break;
        }
    }
}
