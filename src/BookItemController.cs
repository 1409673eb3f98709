/*
 * A clickable sprite built from an Item record by Initialize. Pressing tints it with downColor,
 * and releasing restores upColor; for enabled TOPIC or QUESTION items, the release also raises the
 * matching static event with eventKey. A release on a disabled item raises onDialogRequested
 * instead, and enabled LABEL items only change tint.
 */
using UnityEngine;

public class BookItemController : MonoBehaviour {

    public delegate void OnTopicSelected(string id);
    public delegate void OnQuestionSelected(string id);
    public delegate void OnDialogRequested();

    public static event OnTopicSelected onTopicSelected;
    public static event OnQuestionSelected onQuestionSelected;
    public static event OnDialogRequested onDialogRequested;

    public enum ItemType
    {
        LABEL,
        TOPIC,
        QUESTION
    };

    public ItemType itemType;
    public string eventKey;
    public string contentText;

    public bool isEnabled;

    public Color upColor;
    public Color downColor;
    public Color disableColor;

	void Awake () {
	}
	
	void Start()
    {
	}

    void Update()
    {

    }

    /// <summary>
    /// Mouse events reach this only while a collider is enabled, so title items, whose collider
    /// Initialize turns off, never react.
    /// </summary>
    void OnMouseDown()
    {
        if (isEnabled == true)
        {
            GetComponent<SpriteRenderer>().color = downColor;
        }
    }

    void OnMouseUp()
    {
        if (isEnabled == true)
        {
            GetComponent<SpriteRenderer>().color = upColor;

            // currentTopic is set only after the listeners run, and only when at least one is
            // subscribed. DataWrapper.GetSequenceQuestion reads it and parses the number after its
            // first '-', so a key such as topic-3 selects topic 3.
            if (itemType == ItemType.TOPIC && onTopicSelected != null)
            {
                onTopicSelected(eventKey);
                DataWrapper.currentTopic = eventKey;
            }

            if (itemType == ItemType.QUESTION && onQuestionSelected != null)
            {
                onQuestionSelected(eventKey);
            }
        }
        else
        {
            if (onDialogRequested != null)
            {
                onDialogRequested();
            }
        }
    }

    /// <summary>
    /// Initialize item component with existing data
    /// </summary>
    /// <param name="item"></param>
    public void Initialize(Item item)
    {
        // The sprite is loaded by name from the items folder under Resources; if none matches, the
        // cast gives null and the renderer shows no sprite.
        GetComponent<SpriteRenderer>().sprite = Resources.Load(Global.SPRITE_ITEMS_FOLDER + item.sprite, typeof(Sprite)) as Sprite;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(0f, 0f, 0f);
        transform.localRotation = Quaternion.identity;

        if (item.type == "title")
        {
            collider.enabled = false;
        }

        eventKey = item.id;
        contentText = item.text;
     
        if (item.type == "topic")
        {
            itemType = ItemType.TOPIC;
        }
        else if (item.type == "question")
        {
            itemType = ItemType.QUESTION;
        }
        else
        {
            itemType = ItemType.LABEL;
        }

        // The starting color shows the enabled state, since the mouse handlers recolor only
        // enabled items.
        isEnabled = item.enabled;
        if (isEnabled == false)
        {
            GetComponent<SpriteRenderer>().color = disableColor;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = upColor;
        }
    }
}
