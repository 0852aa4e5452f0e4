/*
 * Drives a view from the phone's gyroscope. Once SetRotateTarget supplies a target, each frame
 * turns the device attitude into a world rotation. While rotation is on, that rotation is copied
 * to the target and the camera rotater, and the camera's forward direction is broadcast. The
 * rotation is cameraBase * converted(referanceRotation * attitude), so AttachGyro, Calibration and
 * FixDirection only recompute those two quaternions, in a fixed order. Closing the settings screen
 * turns rotation back on and clears init, which stops updates until SetRotateTarget runs again and
 * re-attaches the gyro.
 */
using DG.Tweening;
using HRKit.Player;
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public Transform target;
    public Transform rotater;
    public Transform cameraRotater;
    private Transform targetTransform;
    private Transform rotateTransform;
    private Transform cameraRotaterTransform;

    /// <summary>
    /// With a factor of 1 the Slerp in Update returns the target rotation exactly, so no smoothing
    /// is applied.
    /// </summary>
    private const float lowPassFilterFactor = 1f;

    /// <summary>
    /// Stays false until SetRotateTarget attaches the gyro, and Update does nothing while it is
    /// false.
    /// </summary>
    private bool init;
    private readonly Quaternion baseIdentity = Quaternion.Euler(90.0f, 0.0f, 0.0f);
    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;
    private Quaternion referanceRotation = Quaternion.identity;
    private bool useRotate = true;

    void Awake()
    {
        rotateTransform = rotater.transform;
        cameraRotaterTransform = cameraRotater;
    }

    void Start()
    {
        PlayerManager.Instance.settingManager.closeEvent += () =>
        {
            UseRotate(true);
            init = false;
        };
    }
	
    void Update()
    {
        if (!init)
            return;

        // The attitude is re-referenced by referanceRotation, converted to Unity's frame, then
        // turned by cameraBase. Quaternion products do not commute, so this order must be kept.
        rotateTransform.rotation = Quaternion.Slerp(rotateTransform.rotation,
            cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix()), lowPassFilterFactor);

        if (useRotate)
        {
            targetTransform.rotation = rotateTransform.rotation;
            cameraRotaterTransform.rotation = rotateTransform.rotation;
            HRKit.Player.Internal.PlayerInvoke.Invoke("HR_Camera_Direction",cameraRotaterTransform.forward);
        }
    }

    public void SetRotateTarget(Transform target)
    {
        // Must run before UseRotate(false) or Calibration, because both read targetTransform.
        targetTransform = target.transform;
        this.target = target;

        if (!init)
        {
            // Only the first call attaches the gyro. Later calls just swap the target and keep the
            // current calibration.
            Input.gyro.enabled = true;
            AttachGyro();
            init = true;
        }
    }

    public void UseRotate(bool useRotate)
    {
        this.useRotate = useRotate;

        if (!useRotate)
        {
            // Keeps only the yaw so the target is level. For example, euler (20, 135, 5) becomes
            // (0, 135, 0).
            targetTransform.localEulerAngles = new Vector3(0f,targetTransform.localEulerAngles.y,0f);
            cameraRotaterTransform.localEulerAngles = targetTransform.localEulerAngles;
        }
    }

    public void Calibration()
    {
        // GetRotFix returns identity, so this clears any yaw offset before the heading is
        // re-centred on the device's current facing.
        cameraBase = GetRotFix();

        UpdateCalibration(true);
        RecalculateReferenceRotation();

        if (!useRotate)
        {
            targetTransform.rotation = GetRotFix();
            cameraRotaterTransform.rotation = GetRotFix();
        }
    }

    public void FixDirection(Vector3 direction)
    {
        UpdateCalibration(true);
        RecalculateReferenceRotation();

        // Assigned after the recalculation so the given world direction becomes the view's
        // forward. For example, Vector3.right gives a 90° yaw.
        cameraBase = Quaternion.FromToRotation(Vector3.forward, direction);
    }

    public Quaternion orientation
    {
        get { return rotateTransform.rotation; }
    }

    public Vector3 direction
    {
        get { return rotateTransform.forward; }
    }

    private void AttachGyro()
    {
        // Order matters. The calibration reads baseOrientationRotationFix, and the reference
        // rotation combines baseOrientation with the new calibration, so both must be current
        // first.
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }

    private void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Takes the device's backward axis and drops z, leaving only its heading. If the
            // device points straight along z the result is zero, and identity is used instead.
            var fwd = Input.gyro.attitude * (-Vector3.forward);
            fwd.z = 0;
            if (fwd == Vector3.zero)
            {
                calibration = Quaternion.identity;
            }
            else
            {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fwd));
            }
        }
        else
            calibration = Input.gyro.attitude;
    }

    private void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Flattens the current view forward onto the horizontal plane so only the heading is
            // kept. Looking straight up or down gives zero, and identity is used instead.
            var fwd = rotateTransform.forward;
            fwd.y = 0;
            if (fwd == Vector3.zero)
            {
                cameraBase = Quaternion.identity;
            }
            else
            {
                cameraBase = Quaternion.FromToRotation(Vector3.forward, fwd);
            }
        }
        else
            cameraBase = rotateTransform.rotation;
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
        // Negates z and w, the usual conversion from the gyro's right-handed attitude to Unity's
        // left-handed frame.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    private Quaternion GetRotFix()
    {
        return Quaternion.identity;
    }

    private void ResetBaseOrientation()
    {
        baseOrientationRotationFix = GetRotFix();

        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }

    private void RecalculateReferenceRotation()
    {
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
