using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Joystick used for multi-touch operation.  Must be attached to a GameObject with a GUITexture.
/// A finger touching the joystick graphic is latched and the joystick's offset from its center
/// is reported in position.
/// </summary>
public class Joystick : MonoBehaviour
{	
    /// <summary>
    /// Filled on first Update and refilled after Disable clears enumeratedJoysticks, so every
    /// joystick can relay finger latches to the others.
    /// </summary>
    private static Joystick[] joysticks; // A static collection of all joysticks
    private static bool enumeratedJoysticks = false;
    public Rect touchZone;
    public Vector2 deadZone = Vector2.zero;
    public bool normalize = false; // Should output be normalized?

    public Vector2 position; // [-1, 1] in x,y



    /// <summary>
    /// How many times has this joystick been tapped?
    /// The user can quickly tap the joystick to count.
    /// </summary>

    public int tapCount;

    private int lastFingerId = -1; // The id of the finger currently being tracked by this joystick
    private float tapTimeWindow; // How much time there is left for a tap to occur
    private Vector2 fingerDownPos;
    private float fingerDownTime;
    private float firstDeltaTime = 0.5f;

    private GUITexture gui; // Joystick graphic
    private Rect defaultRect; // Default position / extents of the joystick graphic
    private Boundary guiBoundary = new Boundary(); // Boundary for joystick graphic
    private Vector2 guiTouchOffset; // Offset to apply to touch input
    private Vector2 guiCenter; // Center of joystick
	// Use this for initialization
	void Start ()
    {
        gui = GetComponent<GUITexture>();

        // transform.position is read as a fraction of the screen, turned into pixels and folded
        // into the inset.
        defaultRect = gui.pixelInset;
        defaultRect.x += transform.position.x * Screen.width;
        defaultRect.y += transform.position.y * Screen.height;

        // Zeroed after the offset is folded into defaultRect, so the graphic is not shifted twice.
        transform.position = Vector3.zero;

        // Half the graphic size, e.g. a 100x100 inset gives 50,50; touches are shifted by this so
        // the graphic centres on the finger.
        guiTouchOffset.x = defaultRect.width * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;

        guiCenter.x = defaultRect.x + guiTouchOffset.x;
        guiCenter.y = defaultRect.y + guiTouchOffset.y;

        // The inset may move half its size either way from its default; e.g. defaultRect.x 20 and
        // width 100 allow x from -30 to 70.
        guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
        guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
        guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
        guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
	}

    /// <summary>
    /// Clearing the flag makes the remaining joysticks collect the list again on their next Update.
    /// </summary>
    void Disable()
    {
        gameObject.active = false;
        enumeratedJoysticks = false;
    }


    void ResetJoystick()
    {
        // Release the finger control and set the joystick back to the default position
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
        fingerDownPos = Vector2.zero;
    }


    bool IsFingerDown()
    {
        return (lastFingerId != -1);
    }


    /// <summary>
    /// Called by another joystick that has just latched fingerId; only the finger this one tracks
    /// is released.
    /// </summary>
    void LatchedFinger(int fingerId)
    {
        // If another joystick has latched this finger, then we must release it
        if (lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    }

    void Update()
    {
        if (!enumeratedJoysticks)
        {
            // Collect all joysticks in the game, so we can relay finger latching messages
            joysticks = FindObjectsOfType(typeof(Joystick)) as Joystick[];
            enumeratedJoysticks = true;
        }

        int count = Input.touchCount;

        // Adjust the tap time window while it still available
        if (tapTimeWindow > 0)
        {
            // Counts down the window opened by the first tap; once it runs out tapCount drops to
            // 0.
            tapTimeWindow -= Time.deltaTime;
        }
        else
        {
            tapCount = 0;
        }

        // With no touches at all the graphic snaps back and position reads zero.
        if (count == 0)
        {
            ResetJoystick();
        }
        else
        {
            for (int i = 0; i < count; ++i)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 guiTouchPos = touch.position - guiTouchOffset;

                bool shouldLatchFinger = false;

                if (gui.HitTest(touch.position))
                {
                    shouldLatchFinger = true;
                }

                // Latch the finger if this is a new touch
                if (shouldLatchFinger && (lastFingerId == -1 || lastFingerId != touch.fingerId))
                {

                    lastFingerId = touch.fingerId;

                    // Accumulate taps if it is within the time window
                    if (tapTimeWindow > 0)
                    {
                        tapCount++;
                    }
                    else
                    {
                        tapCount = 1;
                        // A new run of taps opens a window of tapTimeDelta (0.3 s).
                        tapTimeWindow = tapTimeDelta;
                    }

                    // Tell other joysticks we've latched this finger
                    foreach (Joystick j in joysticks)
                    {
                        if (j != this)
                        {
                            j.LatchedFinger(touch.fingerId);
                        }
                    }
                }



                if (lastFingerId == touch.fingerId)
                {
                    // Override the tap count with what the device reports if it is greater
                    if (touch.tapCount > tapCount)
                    {
                        tapCount = touch.tapCount;
                    }
                    // Clamped to guiBoundary, so the graphic never leaves its allowed range and
                    // position stays within [-1, 1].
                    gui.pixelInset = new Rect(Mathf.Clamp(guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x),
                        Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y), gui.pixelInset.width, gui.pixelInset.height);

                    // Detect finger up
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        ResetJoystick();
                    }
                }
            }
        }

        // Get a value between -1 and 1, based on the joystick's position in relation to the center
        position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / (guiTouchOffset.x);
        position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / (guiTouchOffset.y);

        float absoluteX = Mathf.Abs(position.x);
        float absoluteY = Mathf.Abs(position.y);

        // With normalize, deadZone.x 0.2 and a raw 0.6, the output is 0.4 / 0.8 = 0.5, so output
        // starts near 0 at the dead zone edge.
        if (absoluteX < deadZone.x)
        {
            // Report the joystick as being at the center if it is within the dead zone
            position.x = 0;
        }
        else if (normalize)
        {
            // Rescale the output after taking the dead zone into account
            position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);
        }

        if (absoluteY < deadZone.y)
        {
            // Report the joystick as being at the center if it is within the dead zone
            position.y = 0;
        }
        else if (normalize)
        {
            // Rescale the output after taking the dead zone into account
            position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
        }
    }
    private static float tapTimeDelta = 0.3f; // Time allowed between taps
}
/// <summary>
/// Min and max pixel corners the joystick inset is clamped to.
/// </summary>
class Boundary
{
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}
