// Part of the engine stand-in: stands in for UnityEngine.EventSystems.BaseInputModule (base of an input module driven by the EventSystem each frame).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        BaseEventData m_BaseEventData;

        /// <summary>
        /// Looks the EventSystem up on every access, unlike Unity, which stores it when the module
        /// is enabled and asks it to refresh its module list at that point.
        /// </summary>
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (var r in candidates)
                if (r.gameObject != null) return r;
            return new RaycastResult();
        }

        protected virtual BaseEventData GetBaseEventData()
        {
            if (m_BaseEventData == null) m_BaseEventData = new BaseEventData(eventSystem);
            m_BaseEventData.Reset();
            return m_BaseEventData;
        }

        protected static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (var t1 = g1.transform; t1 != null; t1 = t1.parent)
                for (var t2 = g2.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        // Sends exit to the objects the pointer left and enter to the ones it reached, stopping at the
        // common ancestor of the old and new targets (which stays hovered).
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (var h in currentPointerData.hovered.ToArray())
                    ExecuteEvents.Execute(h, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null) { currentPointerData.pointerEnter = null; return; }
            }
            if (currentPointerData.pointerEnter == newEnterTarget) return;

            var root = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
            if (currentPointerData.pointerEnter != null)
                for (var t = currentPointerData.pointerEnter.transform; t != null && (root == null || t != root.transform); t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                    currentPointerData.hovered.Remove(t.gameObject);
                }

            currentPointerData.pointerEnter = newEnterTarget;
            for (var t = newEnterTarget.transform; t != null && (root == null || t != root.transform); t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }
    }
}
