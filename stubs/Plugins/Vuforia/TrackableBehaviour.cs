// Stand-in for the Vuforia SDK: TrackableBehaviour, its handler interface and the target behaviour bases; the host sets the status.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }

        [SerializeField] protected string mTrackableName = "";
        [NonSerialized] Status mStatus = Status.NOT_FOUND;
        [NonSerialized] List<ITrackableEventHandler> mHandlers;
        List<ITrackableEventHandler> Handlers => mHandlers ??= new List<ITrackableEventHandler>();

        /// <summary>
        /// An empty name falls back to the GameObject's name in this stub. The SDK property returns
        /// the serialized trackable name as it is.
        /// </summary>
        public string TrackableName => string.IsNullOrEmpty(mTrackableName) ? name : mTrackableName;
        public Status CurrentStatus => mStatus;

        // As in the SDK, a new handler hears the current status at once (previous UNKNOWN).
        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            Handlers.Add(handler);
            handler.OnTrackableStateChanged(Status.UNKNOWN, mStatus);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) => Handlers.Remove(handler);

        // Host side (the tracker's report): a change of status reaches every registered handler as (previous, new).
        public void SetStatus(Status status)
        {
            if (status == mStatus) return;
            var previous = mStatus;
            mStatus = status;
            foreach (var h in Handlers.ToArray())
            {
                try { h.OnTrackableStateChanged(previous, status); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        protected virtual void InternalUnregisterTrackable() { }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class VuMarkAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }
    public abstract class PropAbstractBehaviour : TrackableBehaviour { }
    public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class MaskOutAbstractBehaviour : MonoBehaviour { public Material maskMaterial; }
    public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public class WireframeBehaviour : MonoBehaviour { }

    public interface IBehaviourComponentFactory
    {
        MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
        VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
        TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
        ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
        MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
        CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
        WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
        TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject);
        ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject);
        VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject);
        VuforiaAbstractConfiguration CreateVuforiaConfiguration();
    }

    public static class BehaviourComponentFactory
    {
        public static IBehaviourComponentFactory Instance { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }
}
