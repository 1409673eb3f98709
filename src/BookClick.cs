/*
 * Moves a book between two posed targets when it is clicked. Each click flips isLookAtBook and
 * passes the new value to any handler on the static clickEvent, and every frame the book eases
 * toward the target that matches that flag.
 */
using UnityEngine;

public class BookClick : MonoBehaviour {
	public static BookClickEvent clickEvent;
	public delegate void BookClickEvent (bool isLookAtBook);

	public bool isLookAtBook;
	public float bookMoveSpeed;
	
	public GameObject bookDownPos;
	public GameObject bookUpPos;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		BookMove ();
		
	}
	
	void OnMouseUp () {
		isLookAtBook = !isLookAtBook;
		if(clickEvent != null)
			clickEvent (isLookAtBook);
	}
	
	/// <summary>
	/// Each frame the lerp covers a share of the remaining gap set by deltaTime times
	/// bookMoveSpeed. So the book slows as it nears the target and never lands on it exactly.
	/// </summary>
	void BookMove () {
		if (isLookAtBook) {
			transform.position = Vector3.Lerp (transform.position, bookUpPos.transform.position, Time.deltaTime * bookMoveSpeed);
			transform.rotation = Quaternion.Lerp (transform.rotation, bookUpPos.transform.rotation, Time.deltaTime * bookMoveSpeed);
		}
		else {
			transform.position = Vector3.Lerp (transform.position, bookDownPos.transform.position, Time.deltaTime * bookMoveSpeed);
			transform.rotation = Quaternion.Lerp (transform.rotation, bookDownPos.transform.rotation, Time.deltaTime * bookMoveSpeed);
		}
	}
}
