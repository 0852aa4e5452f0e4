// Part of the engine stand-in: stands in for UnityEngine.EventSystems.EventSystem and UIBehaviour.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The first enabled EventSystem; setting one moves it to the front.
        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set
            {
                if (!systems.Remove(value)) return;
                systems.Insert(0, value);
            }
        }

        /// <summary>
        /// Defaults to 5 in this stub, while Unity's EventSystem starts with a drag threshold of 10
        /// pixels.
        /// </summary>
        public int pixelDragThreshold = 5;
        public GameObject currentSelectedGameObject { get; private set; }
        public BaseInputModule currentInputModule { get; private set; }
        bool alreadySelecting;

        protected EventSystem() { }

        protected override void OnEnable() { systems.Add(this); }

        protected override void OnDisable()
        {
            if (currentInputModule != null) { currentInputModule.DeactivateModule(); currentInputModule = null; }
            systems.Remove(this);
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
            alreadySelecting = true;
            if (selected != currentSelectedGameObject)
            {
                ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
                currentSelectedGameObject = selected;
                ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.selectHandler);
            }
            alreadySelecting = false;
        }

        // Every active raycaster's hits, best first: higher camera depth, then higher sort/render
        // priority, sorting layer, sorting order, graphic depth, then nearer, then earlier.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in BaseRaycaster.all.ToArray())
                if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort(Compare);
        }

        static int Compare(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module)
            {
                Camera ca = a.module.eventCamera, cb = b.module.eventCamera;
                if (ca != null && cb != null && ca.depth != cb.depth) return cb.depth.CompareTo(ca.depth);
                if (a.module.sortOrderPriority != b.module.sortOrderPriority) return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                if (a.module.renderOrderPriority != b.module.renderOrderPriority) return b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
            }
            // Compares the raw sorting layer IDs, unlike Unity, which first turns each ID into its
            // layer order with SortingLayer.GetLayerValueFromID and compares those values.
            if (a.sortingLayer != b.sortingLayer) return b.sortingLayer.CompareTo(a.sortingLayer);
            if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }

        // Runs only on the current EventSystem: ticks its input modules, switches to the first one
        // that wants to be active, and lets the current one process (not on the frame it switched).
        protected virtual void Update()
        {
            if (current != this) return;
            var modules = new List<BaseInputModule>();
            foreach (var m in GetComponents<BaseInputModule>()) if (m.IsActive()) modules.Add(m);
            foreach (var m in modules) m.UpdateModule();
            BaseInputModule next = modules.Find(m => m.IsModuleSupported() && m.ShouldActivateModule());
            if (next == null && (currentInputModule == null || !modules.Contains(currentInputModule)))
                next = modules.Find(m => m.IsModuleSupported());
            if (next != null && next != currentInputModule)
            {
                if (currentInputModule != null) currentInputModule.DeactivateModule();
                currentInputModule = next;
                next.ActivateModule();
            }
            else if (currentInputModule != null) currentInputModule.Process();
        }
    }
}
