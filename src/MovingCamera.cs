using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Moving camera.
/// </summary>
public class MovingCamera : MonoBehaviour {

    /// <summary>
    /// The target.
    /// </summary>
    public Transform target;

    /// <summary>
    /// The distance.
    /// </summary>
    public float distance;

    /// <summary>
    /// The is dragging.
    /// </summary>
    private bool isDragging;

    /// <summary>
    /// The dragging time.
    /// </summary>
    private float draggingTime;

    /// <summary>
    /// The origin position.
    /// </summary>
    private Vector3 originPosition;

    /// <summary>
    /// The origin rotation.
    /// </summary>
    private Quaternion originRotation;

    /// <summary>
    /// The shake_decay.
    /// </summary>
    private float shake_decay;

    /// <summary>
    /// The shake_intensity.
    /// </summary>
    private float shake_intensity;

    /// <summary>
    /// The freeze time.
    /// </summary>
    private float freezeTime;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The frame rate is capped at 45.
        Application.targetFrameRate = 45;
        if (SoundManager.SharedManager != null)
        {
            SoundManager.SharedManager.PlayBackground("battle");
        }
        // The camera sits distance units behind the target on z and keeps its own height.
        // LateUpdate repeats this each frame.
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z - distance);
        startRotation = transform.rotation;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (isStartMove)
        {
            // deltaTime starts at 2 and falls by 2 per second. That gives 1 s orbiting forward, 2
            // s back and 1 s forward again. At 60° per second this is +60°, −120° and +60°.
            deltaTime -= Time.deltaTime * 2;

            if (deltaTime >= 0)
            {
                // The orbit turns around the world origin, not around the target.
                transform.RotateAround(Vector3.zero, Vector3.up, OrbitSpeed * Time.deltaTime * 2);
            }
            else if (deltaTime >= -4)
            {
                transform.RotateAround(Vector3.zero, Vector3.up, -1 * OrbitSpeed * Time.deltaTime * 2);
            }
            else if (deltaTime >= -6)
            {
                transform.RotateAround(Vector3.zero, Vector3.up, OrbitSpeed * Time.deltaTime * 2);
            }
            else
            {
                isStartMove = false;
                // After the intro, the rotation tweens back to its starting value over one second.
                HOTween.To(transform, 1, "rotation", startRotation);
            }
        }

            if (shake_intensity > 0)
            {
                // The shake lowers intensity by a fixed amount per frame, not per second. From
                // StartDragging's values, 0.08 falls by 0.002, which lasts about 40 frames.
                transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
                transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
                shake_intensity -= shake_decay;
                if (shake_intensity <= 0)
                {
                    transform.rotation = originRotation;
                }
            }

        if (freezeTime > 0)
        {
            // Scaled time is used here, so at scale 0.8 a 1 s freeze lasts 1.25 real seconds.
            freezeTime -= Time.deltaTime;
            if (freezeTime <= 0)
            {
                // When a freeze ends, the scale becomes 1.3 whatever it was before.
                Time.timeScale = 1.3f;
            }
        }
    }

    /// <summary>
    /// Freezes the time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void TimeFreeze(float time)
    {
        freezeTime = time;
        Time.timeScale = .8f;
    }

    /// <summary>
    /// Freezes the time.
    /// </summary>
    /// <param name="time">Time.</param>
    /// <param name="scale">Scale.</param>
    public void TimeFreeze(float time, float scale)
    {
        freezeTime = time;
        Time.timeScale = scale;
    }

    /// <summary>
    /// Fixs the update.
    /// </summary>
    void FixedUpdate()
    {
    }


    /// <summary>
    /// Lates the update.
    /// </summary>
    void LateUpdate()
    {
		// Following is skipped during the intro so it does not overwrite the orbit. After the
		// intro it resumes while the rotation tween is still running.
		if (isStartMove) {
			return;
		}
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z - distance);
        if (isDragging)
        {
            // The int overload excludes its maximum, so each offset is a whole number from -2 to
            // 1.
            transform.position = new Vector3(transform.position.x + Random.Range(-2, 2), transform.position.y, transform.position.z + Random.Range(-2, 2));
            // draggingTime is in milliseconds, so the elapsed seconds are scaled by 1000.
            draggingTime -= Time.deltaTime * 1000;
            if (draggingTime < 0)
            {
                isDragging = false;
            }
        }
    }

    /// <summary>
    /// Starts the dragging.
    /// </summary>
    /// <param name="time">Time.</param>
    public void StartDragging(float time)
    {
        // The shake in Update jitters around the pose captured here.
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = .08f;
        shake_decay = 0.002f;
        // The position jitter in LateUpdate lasts time milliseconds.
        isDragging = true;
        draggingTime = time;
    }

    /// <summary>
    /// The is start move.
    /// </summary>
    private bool isStartMove = true;

    /// <summary>
    /// The delta time.
    /// </summary>
    private float deltaTime = 2;

    /// <summary>
    /// The orbit speed.
    /// </summary>
    private float OrbitSpeed = 30f;

    /// <summary>
    /// The start rotation.
    /// </summary>
    private Quaternion startRotation;
}
