/*
 * A 3D slider between two endpoint transforms. A world point is projected onto the line from
 * endpoint1 toward endpoint2 and turned into a 0–1 ratio, and the dot is placed that fraction of
 * the way along. value is the central state: from Start onward, every change moves the dot, is
 * copied into progress and fires progressEvent. OnHover and SetProgress write value, while
 * CalculateProgress only returns the ratio. Endpoint positions are read again on every call, so
 * the endpoints may move.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;

public class Progressbar3D : MonoBehaviour
{
    [Tooltip("起点")]
    public Transform endpoint1;
    [Tooltip("终点")]
    public Transform endpoint2;

    public Transform dot;
    [Serializable]
    public class ProgressEvent : UnityEvent<float> { }
    public ProgressEvent progressEvent = new ProgressEvent();
    public FloatReactiveProperty value = new FloatReactiveProperty(0);
    public float progress;

    private Vector3 endPoint1Position;
    private Vector3 endPoint2Position;
    private Vector3 point1To2Direction;
    private float point1To2Distance;
    private IDisposable valueDisposable;

    public void OnHover(PointerEventData eventData)
    {
        // Uses the world position of the pointer's current raycast hit.
        UpdatePosition();
        var projection = Vector3.Project(eventData.pointerCurrentRaycast.worldPosition-endPoint1Position,
            point1To2Direction);
        float ratio = 0f;
        // An angle over 90° means the point lies behind endpoint1, which gives 0. Otherwise the
        // distance along the line is divided by its length: on a 2-unit bar, 0.5 along gives 0.25
        // and 3 along is clamped to 1.
        if (Vector3.Angle(projection, point1To2Direction)>90)
        {
            ratio = 0;
        }
        else
        {
            ratio = Clamp01(projection.magnitude / point1To2Distance);
        }
        value.Value = ratio;
        // The dot is also placed directly, because the subscription exists only after Start and a
        // UniRx ReactiveProperty does not notify again for an unchanged value.
        SetDotPosition(ratio);
    }

    /// <summary>
    /// Same mapping as the pointer overload, taking a world position directly.
    /// </summary>
    public void OnHover(Vector3 position)
    {
        UpdatePosition();
        var projection = Vector3.Project(position - endPoint1Position,
            point1To2Direction);
        float ratio = 0f;
        if (Vector3.Angle(projection, point1To2Direction) > 90)
        {
            ratio = 0;
        }
        else
        {
            ratio = Clamp01(projection.magnitude / point1To2Distance);
        }
        value.Value = ratio;
        SetDotPosition(ratio);
    }

    /// <summary>
    /// Same mapping, but only returns the ratio; value and the dot are left untouched.
    /// </summary>
    public float CalculateProgress(Vector3 position)
    {
        UpdatePosition();
        var projection = Vector3.Project(position - endPoint1Position,
            point1To2Direction);
        float ratio = 0f;
        if (Vector3.Angle(projection, point1To2Direction) > 90)
        {
            ratio = 0;
        }
        else
        {
            ratio = Clamp01(projection.magnitude / point1To2Distance);
        }
        return ratio;
    }

    public void SetProgress(float progress)
    {
        UpdatePosition();
        // value receives the unclamped number while the dot is clamped. For example, 1.5 puts the
        // dot at endpoint2, but progress and progressEvent receive 1.5.
        value.Value = progress;
        SetDotPosition(Clamp01(progress));
    }

    void Start()
    {
        // Subscribing to a UniRx ReactiveProperty pushes its current value at once, so the dot is
        // placed as soon as Start runs.
        valueDisposable = value.Subscribe(__ =>
         {
             UpdatePosition();
             SetDotPosition(Clamp01(__));
             progress = __;
             if (progressEvent!=null)
             {
                 progressEvent.Invoke(__);
             }
         });
    }

    private void UpdatePosition() {
        endPoint1Position = endpoint1.position;
        endPoint2Position = endpoint2.position;
        point1To2Direction = (endPoint2Position - endPoint1Position).normalized;
        point1To2Distance = Vector3.Distance(endPoint1Position, endPoint2Position);
    }

    private void SetDotPosition(float progress)
    {
        // Linear interpolation on each axis. With x running from 0 to 4 and progress 0.25, x =
        // 4*0.25 + 0 = 1.
        float x = (endPoint2Position.x - endPoint1Position.x) * progress + endPoint1Position.x;
        float y = (endPoint2Position.y - endPoint1Position.y) * progress + endPoint1Position.y;
        float z = (endPoint2Position.z - endPoint1Position.z) * progress + endPoint1Position.z;

        dot.position = new Vector3(x, y, z);
    }

    /// <summary>
    /// Limits the value to [0,1]; for example, -0.2 becomes 0 and 1.3 becomes 1.
    /// </summary>
    private float Clamp01(float value) {
        if (value < 0)
        {
            return 0;
        }
        if (value > 1)
        {
            return 1;
        }
        return value;
    }

    void OnDestroy () {
        if (valueDisposable!=null)
        {
            valueDisposable.Dispose();
        }
	}
}
