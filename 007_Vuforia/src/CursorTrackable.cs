/*
 * Listens to the Vuforia TrackableBehaviour on the same object, mirrors its status into isTracking
 * and pushes every change to the cursor manager; its own transform is the controller position that
 * BaseCursor reads.
 */
using UnityEngine;
using Vuforia;

public class CursorTrackable : MonoBehaviour,ITrackableEventHandler {

    [SerializeField]
    private bool trackEnabled;


    private TrackableBehaviour mTrackableBehaviour;

    private Transform m_controller;
    public Transform controller
    {
        get
        {
            return m_controller;
        }
    }

    public bool isTracking { get; private set; }

    private void Awake()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        m_controller = transform;
        TrackEnabled(true);
    }

    public void TrackEnabled(bool enabled)
    {
        if (enabled)
        {
            trackEnabled = true;
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        else
        {
            // The flag is cleared only when unregistering succeeds.
            if (mTrackableBehaviour.UnregisterTrackableEventHandler(this))
            {
                trackEnabled = false;
            }
        }

    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // DETECTED, TRACKED and EXTENDED_TRACKED count as tracking; any other status, such as
        // NOT_FOUND, counts as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            isTracking = true;
        }
        else
        {
            isTracking = false;
        }
        PlayerManager.Instance.cursorManager.SetTracking(isTracking);
    }
}
