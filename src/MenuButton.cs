using System;
using UnityEngine;

/// <summary>
/// Menu button.
/// </summary>
public class MenuButton : MonoBehaviour {

    /// <summary>
    /// The button.
    /// </summary>
    public string Button;

    /// <summary>
    /// The button pressed.
    /// </summary>
    public string ButtonPressed;

    private int button;
    private int buttonPressed;

    private tk2dSprite sprite;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Update raycasts against this collider, so the object must have one.
        buttonCollider = GetComponent<Collider>();
    }

    public Camera cam;
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        if (cam == null) {
            cam = Camera.mainCamera;
        }
        sprite = GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            if (string.IsNullOrEmpty(Button))
            {
                // Empty names default to the current sprite. If the pressed name is also empty,
                // pressing changes nothing visually.
                Button = sprite.CurrentSprite.name;
            }
            if (string.IsNullOrEmpty(ButtonPressed))
            {
                ButtonPressed = Button;
            }
        }
    }

    /// <summary>
    /// Releases the button.
    /// </summary>
    public void ResetButton()
    {
        lastFingerId = -1;
        if (sprite != null)
        {
            sprite.SetSprite(Button);
        }
        IsClicked = false;
        clickPoint = Vector2.zero;
    }

    /// <summary>
    /// Whether this instance is clicked.
    /// </summary>
    public bool IsClicked;

    private Vector2 clickPoint;

    /// <summary>
    /// The event handler.
    /// </summary>
    public event EventHandler OnPress;

    /// <summary>
    /// The click event handler.
    /// </summary>
    public event EventHandler OnClick;

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if(Input.touchCount == 0)
        {
            // All state clears once no finger is down. An Ended touch still counts in that frame,
            // so Click runs before this reset.
            ResetButton();
            return;
        }

        for(int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            bool isPressed = false;

            switch(touch.phase)
            {
                case TouchPhase.Began:

                    Ray ray = cam.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    if (buttonCollider.Raycast(ray, out hit, Mathf.Infinity) && hit.collider == buttonCollider)
                    {
                        isPressed = true;
                    }

                    break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:

                    Ray releaseRay = cam.ScreenPointToRay(touch.position);
                    RaycastHit releaseHit;

                    // A release only leads to a click when it lands on the collider. Click then
                    // also requires an earlier Press and little drift.
                    if (buttonCollider.Raycast(releaseRay, out releaseHit, Mathf.Infinity) && releaseHit.collider == buttonCollider)
                    {
                        Click(touch.position);
                    }

                break;
            }

            if (isPressed)
            {
                // This condition is true whenever the finger differs, so the latest touch that
                // began on the button takes ownership.
                if ((lastFingerId == -1) || (lastFingerId != touch.fingerId))
                {
                    lastFingerId = touch.fingerId;
                }
            }

            // This repeats every frame the owning finger is down, so OnPress fires repeatedly. On
            // the release frame, Click has already reset lastFingerId, so no further Press
            // happens.
            if (lastFingerId == touch.fingerId)
            {
                // While disabled, Press never runs, so IsClicked stays false and a release only
                // resets the button.
                if (IsEnabled)
                {
                    if (sprite != null)
                    {
                        sprite.SetSprite(ButtonPressed);
                    }
                    Press(touch.position);
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
    public bool IsEnabled = true;

    /// <summary>
    /// The button's collider.
    /// </summary>
    protected Collider buttonCollider;

    /// <summary>
    /// The finger that pressed the button, or -1.
    /// </summary>
    protected int lastFingerId = -1;
    
    /// <summary>
    /// Press the specified point.
    /// </summary>
    /// <param name="point">Point.</param>
    private void Press(Vector2 point)
    {
        Debug.Log("Down");
        // The click point is where the press began, so drift while held cancels the click.
        if (!IsClicked)
        {
            clickPoint = point;
        }
        IsClicked = true;
        if (OnPress != null)
        {
            OnPress(this, null);
        }
    }

    /// <summary>
    /// Click the specified point.
    /// </summary>
    /// <param name="point">Point.</param>
    private void Click(Vector2 point)
    {
        Debug.Log("Up");
        if (!IsClicked)
        {
            ResetButton();
            return;
        }

        Debug.Log(point);
        Debug.Log(clickPoint);

        // 400 is 20 pixels squared. A drift of (12,16) gives 400 and still clicks, while (30,0)
        // gives 900 and cancels.
        if ((point - clickPoint).sqrMagnitude > 400)
        {
            ResetButton();
            return;
        }
        if (OnClick != null)
        {
            OnClick(this, null);
        }

        // The reset comes after the handlers, so they still see IsClicked as true.
        ResetButton();
    }
}
