// Part of the engine stand-in: stands in for UnityEngine.EventSystems.BaseRaycaster (registered with the event system while enabled).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable() { if (!all.Contains(this)) all.Add(this); }
        protected override void OnDisable() { all.Remove(this); }
    }
}
