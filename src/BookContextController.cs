/*
 * Acts as one page slot of the book. It instantiates a BookItemController prefab for each item on
 * a page, stacks them downward, and sets sprite sorting orders so the slots layer in depth. The
 * tag chooses the order: 8 for the top pair, then 6, 5 and 3 for the lower slots, the same on both
 * sides.
 */
using UnityEngine;

public class BookContextController : MonoBehaviour
{
	public enum ContextTag
	{
		LT_UP,
		LT_DOWN,
		LB_UP,
		LB_DOWN,
		RT_UP,
		RT_DOWN,
		RB_UP,
		RB_DOWN
	}

	public GameObject bookItemPrefab;
	public ContextTag contextTag;
	public int contextLayer;

	void Awake ()
	{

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
	/// SetLayer stores the order in contextLayer and applies it to existing children, and DrawPage
	/// reapplies it later. A value matching no case changes nothing.
	/// </summary>
	public void SetContextTag(ContextTag t)
	{
		switch(t)
		{
		case ContextTag.LT_UP: 
			contextTag = ContextTag.LT_UP; 
			this.SetLayer(8);
			break;
		case ContextTag.LT_DOWN: 
			contextTag = ContextTag.LT_DOWN; 
			this.SetLayer(6);
			break;
		case ContextTag.LB_UP: 
			contextTag = ContextTag.LB_UP; 
			this.SetLayer(5);
			break;
		case ContextTag.LB_DOWN: 
			contextTag = ContextTag.LB_DOWN; 
			this.SetLayer(3);
			break;
		case ContextTag.RT_UP: 
			contextTag = ContextTag.RT_UP; 
			this.SetLayer(8); 
			break;
		case ContextTag.RT_DOWN: 
			contextTag = ContextTag.RT_DOWN; 
			this.SetLayer(6);
			break;
		case ContextTag.RB_UP: 
			contextTag = ContextTag.RB_UP; 
			this.SetLayer(5);
			break;
		case ContextTag.RB_DOWN: 
			contextTag = ContextTag.RB_DOWN; 
			this.SetLayer(3);
			break;
		}
	}

	public void DrawPage(Chapter.Page p)
	{
		this.cleanChildren ();
		
		// Items stack down from y 2.7, each centred in its own height. An item of height 0.6 sits
		// at 2.4 and the next one starts at 2.1. Items that DataWrapper cannot find are skipped
		// and take no space.
		float y = 2.7f;
		for(int i=0;i<p.items.Length;++i)
		{
			Item item = DataWrapper.GetItem (p.items[i]);
			
			if(item == null)
			{
				continue;	
			}
			
			GameObject go = (GameObject)Instantiate(bookItemPrefab);
			
			go.transform.parent = this.transform;
			go.GetComponent<BookItemController>().Initialize( item );

			go.transform.localPosition = new Vector3( 0.0f, y - Global.CONTEXT_PAGE_HEIGHTS[item.weight] / 2, 0.0f );
			y -= Global.CONTEXT_PAGE_HEIGHTS[item.weight];
		}

		// Newly created children get no sorting order until this call applies the stored layer.
		this.SetLayer (contextLayer);
	}

	public void SetColliders(bool active)
	{
		for(int i=0;i<this.transform.childCount;++i)
		{
			// LABEL items, titles among them, keep their collider state. Every child needs a BookItemController.
			if(this.transform.GetChild(i).GetComponent<BookItemController>().itemType != BookItemController.ItemType.LABEL)
			{
				this.transform.GetChild(i).collider.enabled = active;
			}
		}
	}

	public void cleanChildren()
	{
		for(int i=0;i<this.transform.childCount;++i)
		{
			// Destroy is deferred to the end of the frame. Children are therefore not removed
			// during the loop, so a forward index covers them all, but they are still counted by
			// SetLayer and SetColliders within the same frame.
			Destroy(this.transform.GetChild(i).gameObject);
		}
	}

	private void SetLayer(int layer)
	{
		contextLayer = layer;
		
		for(int i=0;i<this.transform.childCount;++i)
		{
			if(this.transform.GetChild(i).GetComponent<SpriteRenderer>() != null)
			{
				this.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = contextLayer;
			}
		}
	}
}
