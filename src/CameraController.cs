/*
 * Tilts the camera about X toward rotateAngle while isDown is true, and back to level otherwise,
 * easing a little each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float rotateAngle;

    public bool isDown;

    void Awake()
    {
        BookBackgroundController.onBookBackgroundClick += this.BookBackgroundClickHandler;
    }

    void OnDestroy()
    {
        BookBackgroundController.onBookBackgroundClick -= this.BookBackgroundClickHandler;
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        CameraRotateRoutine();
	}

    private void BookBackgroundClickHandler(bool is_down)
    {
        // Receives the same flag that BookGroupController stores as isUp, so the camera tilts
        // whenever the book goes up.
        isDown = is_down;
    }

    private void CameraRotateRoutine()
    {
        if (isDown == true)
        {
            // smoothDeltaTime damps frame-time spikes, keeping the easing step even.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(rotateAngle, 0f, 0f), Time.smoothDeltaTime * Global.CAMERA_ROTATE_SPEED);
        }
        else
        {
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.smoothDeltaTime * Global.CAMERA_ROTATE_SPEED);
        }
    }
}
