/*
 * Turns vertical finger drags at the screen edges into volume and brightness values. Each frame,
 * moving touches in the left fifth of the screen adjust volume and those in the right fifth adjust
 * brightness, and the result is raised through volumeValueEvent or lightValueEvent. The component
 * subscribes its own setters to both events, so each raised value is stored and the next drag adds
 * to it. Outside code can push the current values in through SetVolumeValue and SetLightValue.
 */
using System;
using UnityEngine;

public class VideoSliderController : MonoBehaviour
{
    private static VideoSliderController instance;
    /// <summary>
    /// 控制器的宽度
    /// </summary>
    private int controlWidth;
    /// <summary>
    /// 屏幕的宽度
    /// </summary>
    private int screenWidth;
    /// <summary>
    /// 移动系数
    /// </summary>
    private const float FINGER_MOVE_SENSITIVITY = 0.003f;

    public bool controllerEnabled = true;
    public event Action<float> volumeValueEvent;
    public event Action<float> lightValueEvent;

    private float volumeValue;

    private float lightValue;

    public static VideoSliderController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VideoSliderController>();
            }
            return instance;
        }
    }

    public void SetVolumeValue(float value)
    {
        volumeValue = value;
    }

    public void SetLightValue(float value)
    {
        lightValue = value;
    }

    void Start()
    {
        volumeValueEvent += SetVolumeValue;
        lightValueEvent += SetLightValue;
        screenWidth = Screen.width;
        // Uses integer division and is fixed at Start. A 1920-pixel-wide screen gives 384, so x
        // below 384 drives volume, x above 1536 drives brightness, and the middle band is ignored.
        controlWidth = screenWidth / 5;
    }

    void Update()
    {
        UpdateFingers();
    }

    private void UpdateFingers()
    {
        if (!controllerEnabled)
            return;

        if (Input.touchCount <= 0)
            return;

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.position.x < controlWidth)
                {
                    // An upward drag of 50 pixels in one frame adds 50 × 0.003 = 0.15, so 0.5
                    // becomes 0.65. Results are kept between 0 and 1, and each moving touch
                    // applies its own change.
                    volumeValueEvent(Clamp01(volumeValue + touch.deltaPosition.y * FINGER_MOVE_SENSITIVITY));
                }
                else if (touch.position.x > screenWidth - controlWidth)
                {
                    lightValueEvent(Clamp01(lightValue + touch.deltaPosition.y * FINGER_MOVE_SENSITIVITY));
                }
            }
        }
    }

    private void AllDisposable()
    {
        volumeValueEvent -= SetVolumeValue;
        lightValueEvent -= SetLightValue;
    }

    private void OnDestroy()
    {
        AllDisposable();
    }

    private float Clamp01(float value)
    {
        if (value > 1.0f)
            return 1.0f;
        if (value < 0)
            return 0;
        else
            return value;
    }
}
