/*
 * Moves and turns this book toward one of two anchor objects. A background click sets isUp and
 * passes the same flag to content. Every physics step then eases the transform toward upPosition
 * when isUp is true, and toward downPosition otherwise.
 */
using UnityEngine;

public class BookGroupController : MonoBehaviour
{
    public GameObject upPosition;
    public GameObject downPosition;
    
    public bool isUp;
    public BookContentManager content;

    void Awake()
    {
        BookBackgroundController.onBookBackgroundClick += this.BookBackgroundClickHandler;
    }

    void OnDestroy()
    {
        // The event is static, so without this removal it would go on calling the handler of a
        // destroyed component.
        BookBackgroundController.onBookBackgroundClick -= this.BookBackgroundClickHandler;
    }

	// Use this for initialization
	void Start ()
    {
	}
	
    void FixedUpdate()
    {
        // This runs in FixedUpdate, where Time.deltaTime is the fixed step; with a 0.02 s step and
        // a speed of 5, each step closes 10% of the remaining gap.
        BookRotateRoutine();
	}

    private void BookBackgroundClickHandler(bool is_up)
    {
        isUp = is_up;
        content.SetUp(is_up);
    }

    private void BookRotateRoutine()
    {
        if (isUp == true)
        {
            // Lerp with a fixed factor of deltaTime * BOOK_ROTATE_SPEED eases out exponentially and
            // never lands exactly on the anchor.
            this.transform.position = Vector3.Lerp(this.transform.position, upPosition.transform.position, Time.deltaTime * Global.BOOK_ROTATE_SPEED);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, upPosition.transform.rotation, Time.deltaTime * Global.BOOK_ROTATE_SPEED);
        }
        else
        {
            this.transform.position = Vector3.Lerp(this.transform.position, downPosition.transform.position, Time.deltaTime * Global.BOOK_ROTATE_SPEED);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, downPosition.transform.rotation, Time.deltaTime * Global.BOOK_ROTATE_SPEED);
        }
    }
}
