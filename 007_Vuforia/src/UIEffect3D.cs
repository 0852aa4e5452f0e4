/*
 * Each frame turns the object toward the scene's UI effect centre, but keeps it within
 * maxiRotateAngle degrees of the forward direction recorded in Awake.
 */
using UnityEngine;

public class UIEffect3D : MonoBehaviour
{
    public float maxiRotateAngle;

    private Vector3 orginalFacingDirection;
    private Transform m_transform;

    private void Awake()
    {
        m_transform = transform;
        orginalFacingDirection = m_transform.forward;
    }

    private void LateUpdate()
    {
        FacingCenter();
    }

    private void FacingCenter()
    {
        Vector3 dirFaceCenter = (VRImportModelSceneManager.Instance.UIEffectCenter() - m_transform.position).normalized;

        // Example: with a limit of 30 and the centre 50 degrees away, the direction is replaced by
        // one that Helper derives from the original forward, the 30-degree limit and both
        // directions.
        if (Vector3.Angle(orginalFacingDirection, dirFaceCenter) > maxiRotateAngle)
        {
            dirFaceCenter = Helper.GetVectorRotateAngle(orginalFacingDirection, maxiRotateAngle, Helper.GetPlaneNormalize(orginalFacingDirection, dirFaceCenter));
        }

        m_transform.LookAt(Helper.GetVectorPosition(m_transform.position, dirFaceCenter, 1));
    }
}
