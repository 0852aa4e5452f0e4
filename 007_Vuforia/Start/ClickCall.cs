using UnityEngine;
using UnityEngine.EventSystems;

namespace HRPlayer.Start
{
    // A click wired in a prefab (a persistent call): Instantiate points target into the copy,
    // where a runtime listener added to the prefab would still call the prefab's component.
    public class ClickCall : MonoBehaviour, IPointerClickHandler
    {
        public Component target;
        public string method;

        public void OnPointerClick(PointerEventData eventData)
        {
            target.GetType().GetMethod(method, System.Type.EmptyTypes).Invoke(target, null);
        }
    }
}
