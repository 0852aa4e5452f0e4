/*
 * Sets PlayerManager.isUILayer to true while the pointer is over this UI element and false on
 * exit. While it is true, mouse presses neither fire the beam nor charge a laser shot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DragonProject_Jalraren
{
    public class UILayerController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public PlayerManager PlayerManager_Scr;

        public void OnPointerEnter(PointerEventData eventData)
        {
            PlayerManager_Scr.isUILayer = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            PlayerManager_Scr.isUILayer = false;
        }
    }
}
