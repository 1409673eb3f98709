/*
 * Clickable sprite holding an expert and question id: pressing tints it, releasing restores the
 * tint and raises a static event with both ids.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{	
	public Color normalColor;
	public Color pressedColor;
	public delegate void OnExpertClicked(string expert, string question);
	/// <summary>
	/// Static, so one handler hears every coin; null with no subscribers.
	/// </summary>
	public static event OnExpertClicked onExpertClicked;

	public string expert;
	public string question;
	public SpriteRenderer halo;
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnMouseDown() 
	{
		GetComponent<SpriteRenderer>().color = pressedColor;
	}

	void OnMouseUp ()
	{
		GetComponent<SpriteRenderer> ().color = normalColor;
		if (onExpertClicked != null)
			onExpertClicked (expert, question);
	}

	public void SetActive(bool is_enable)
	{
		gameObject.SetActive (is_enable);
	}

	public void Initialize (string expert_id, string question_id)
	{
		expert = expert_id;
		question = question_id;
		// Sprite path is the folder constant plus the expert id.
		GetComponent<SpriteRenderer> ().sprite = Resources.Load(Global.SPRITE_EXPERTS_FOLDER + expert, typeof (Sprite)) as Sprite;
	}

	public void SetHaloAlpha(float a)
	{
		// Always white; only alpha changes.
		halo.color = new Color(1.0f, 1.0f, 1.0f, a);
	}
}
