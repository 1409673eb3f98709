/*
 * Turns a slab half a turn about its local Y axis when an arrow matching its tag is clicked. A
 * single static routine slot lets only one turn run across all slabs. Each turn raises
 * onSlabSwapStart, then onSlabSwap once as it passes its middle angle, then onSlabSwapComplete
 * after snapping to the target, and only then frees the slot. Every slab also listens to
 * onSlabSwap and flips its own tag, so the arrow each slab answers to changes with every turn.
 */
using UnityEngine;
using System.Collections;

public class BookSlabController : MonoBehaviour {

    public delegate void OnSlabSwap(string msg);
    public delegate void OnSlabSwapComplete(string msg);
    public delegate void OnSlabSwapStart(string msg);
   
    public static event OnSlabSwapStart onSlabSwapStart;
    public static event OnSlabSwap onSlabSwap;
    public static event OnSlabSwapComplete onSlabSwapComplete;

    public enum SlabTag
    {
        LT_RB,
        RT_LB
    };

    public SlabTag slabTag;
    public BookPageController[] bookPages;

    /// <summary>
    /// This is static, so the middle-point swap is raised once per turn however many slabs exist;
    /// it goes back to false at the end of each turn.
    /// </summary>
    private static bool _rotate_event_fired = false;
    private static Coroutine _rotate_routine = null;

	// Use this for initialization
	void Awake ()
    {
        BookArrowController.onBookArrowClick += this.ArrowClickHandler;
        onSlabSwap += this.SlabSwapHandler;
	}

    /// <summary>
    /// A slab that goes mid-turn, as when the scene is left, also frees the shared turn.
    /// </summary>
    void OnDestroy()
    {
        BookArrowController.onBookArrowClick -= this.ArrowClickHandler;
        onSlabSwap -= this.SlabSwapHandler;
        _rotate_event_fired = false;
        _rotate_routine = null;
    }
	
	void Start ()
    {
	}

    void Update()
    {
    }

    private void ArrowClickHandler(BookArrowController.BookArrowTag arrow_tag)
    {
        // The LEFT arrow starts SlabRotateRightRoutine, which reports left, and the RIGHT arrow
        // starts SlabRotateLeftRoutine, which reports right.
        if (slabTag == SlabTag.LT_RB && arrow_tag == BookArrowController.BookArrowTag.LEFT)
        {
            // A click while any slab is turning is ignored, because the routine slot is static.
            if (_rotate_routine == null)
            {
                _rotate_routine = StartCoroutine(SlabRotateRightRoutine());
            }
        }
        else if (slabTag == SlabTag.RT_LB && arrow_tag == BookArrowController.BookArrowTag.RIGHT)
        {
            if (_rotate_routine == null)
            {
                _rotate_routine = StartCoroutine(SlabRotateLeftRoutine());
            }
        }
    }

    /// <summary>
    /// Coroutine for slab rotate in to the left
    /// </summary>
    /// <returns></returns>
    private IEnumerator SlabRotateRightRoutine()
    {
        if (onSlabSwapStart != null)
        {
            onSlabSwapStart("left");
        }

        // Both angles are relative to the starting rotation. eulerAngles.y is read in the range 0
        // to 360, so from a start of 0 the middle reads 270, and the test below compares against
        // that value.
        Quaternion target = this.transform.localRotation * Quaternion.Euler(0f, 180f, 0f);
        Quaternion middle = this.transform.localRotation * Quaternion.Euler(0f, -90f, 0f);

        // The loop stops within 2 degrees of the target, since the eased Lerp never lands on it,
        // and the line after the loop snaps the rotation exactly.
        while (Mathf.Abs(Quaternion.Angle(this.transform.localRotation, target)) > 2f)
        {
            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, target, Time.deltaTime * Global.BOOK_SLAB_ROTATE_SPEED);

            if (_rotate_event_fired == false)
            {
                if (this.transform.localRotation.eulerAngles.y < middle.eulerAngles.y)
                {
                    _rotate_event_fired = true;
                   
                    if (onSlabSwap != null)
                    {
                        onSlabSwap("left");
                    }

                    Debug.Log("Slab: left - turn to previous transition");
                }
            }
  
            // This direction steps once per rendered frame, while the other direction waits for
            // each fixed update.
            yield return new WaitForEndOfFrame();
        }

        this.transform.localRotation = target;
        // Flag and routine are cleared after completion, or when a slab goes.
        _rotate_event_fired = false;

        if (onSlabSwapComplete != null)
        {
            onSlabSwapComplete("left");
        }

        // This is cleared last, so arrow clicks made from within the complete listeners are still
        // ignored.
        _rotate_routine = null;
    }

    /// <summary>
    /// Coroutine for slab rotate in to the right
    /// </summary>
    /// <returns></returns>
    private IEnumerator SlabRotateLeftRoutine()
    {
        if (onSlabSwapStart != null)
        {
            onSlabSwapStart("right");
        }

        Quaternion target = this.transform.localRotation * Quaternion.Euler(0f, -180f, 0f);
        Quaternion middle = this.transform.localRotation * Quaternion.Euler(0f, 90f, 0f);

        while (Mathf.Abs(Quaternion.Angle(this.transform.localRotation, target)) > 2f)
        {
            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, target, Time.deltaTime * Global.BOOK_SLAB_ROTATE_SPEED);

            if (_rotate_event_fired == false)
            {
                if (this.transform.localRotation.eulerAngles.y > middle.eulerAngles.y)
                {
                    _rotate_event_fired = true;

                    if (onSlabSwap != null)
                    {
                        onSlabSwap("right");
                    }

                    Debug.Log("Slab: right - turn to next transition");
                }
            }

            yield return new WaitForFixedUpdate();
        }

        this.transform.localRotation = target;
        _rotate_event_fired = false;

        if (onSlabSwapComplete != null)
        {
            onSlabSwapComplete("right");
        }

        _rotate_routine = null;
    }

    /// <summary>
    /// Ignores msg and toggles the tag for both directions while the turn is still running. The
    /// running turn keeps the routine slot, so the new tag only matters for the next click.
    /// </summary>
    private void SlabSwapHandler(string msg)
    {
        if (slabTag == SlabTag.LT_RB)
        {
            slabTag = SlabTag.RT_LB;
        }
        else if (slabTag == SlabTag.RT_LB)
        {
            slabTag = SlabTag.LT_RB;
        }
    }

}
