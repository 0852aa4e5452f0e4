/*
 * Builds scene objects in code. Obj makes a named object that may be parented and may start
 * inactive, and each other helper adds one component on top of it. Sprites are loaded from
 * Resources/Sprites and materials from Resources/Materials by the object's own name, so an asset's
 * name must match its object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HRPlayer.Start
{
    // Small helpers for building objects in code, as a scene or prefab file would hold them.
    internal static class Build
    {
        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the new object's local position, rotation and scale
            // at their defaults under the parent, rather than preserving world values.
            if (parent != null)
                go.transform.SetParent(parent, false);
            // Deactivated after parenting, so anything added under it later stays inactive in the
            // hierarchy until the object is activated.
            if (!active)
                go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            var image = Add<Image>(name, parent, active);
            // A missing sprite leaves the image with a null sprite, because Resources.Load returns
            // null instead of throwing.
            image.sprite = Resources.Load<Sprite>("Sprites/" + name);
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Camera Camera(string name, Transform parent, string tag)
        {
            var camera = Add<Camera>(name, parent);
            camera.gameObject.tag = tag;
            return camera;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            var button = Image(name, parent, active).gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        // A 3D or world-space UI target whose click, as wired in the scene, calls onClick.
        public static HREventTrigger Clickable(GameObject go, UnityAction onClick)
        {
            // Wraps the argument-less action in one that ignores the pointer data, so both
            // overloads end on the same onClick event.
            return Clickable(go, _ => onClick());
        }

        public static HREventTrigger Clickable(GameObject go, UnityAction<PointerEventData> onClick)
        {
            var trigger = go.AddComponent<HREventTrigger>();
            trigger.onClick.AddListener(onClick);
            return trigger;
        }

        public static HighlightUI Highlight(GameObject go)
        {
            var highlight = go.AddComponent<HighlightUI>();
            // The material is looked up by the object's name, so renaming the object changes which
            // material it gets. The highlight switches between white and yellow.
            highlight.highlightTargetMaterial = Material(go.name);
            highlight.normalColor = Color.white;
            highlight.highlightColor = Color.yellow;
            return highlight;
        }

        // A media scene's manager with the setting buttons it shows (the ring, then the 2D bar).
        public static T SceneRoot<T>(string name, FunctionButtonType[] ring, params FunctionButton2DType[] bar) where T : BaseSceneManager
        {
            // Created with no parent, as a scene root. The screen lists start empty, and the ring
            // and bar types are copied into lists in the order given.
            var manager = Add<T>(name, null);
            manager.singleScreen = new List<GameObject>();
            manager.multipleScreen = new List<GameObject>();
            manager.settingButtons = ring.ToList();
            manager.settingButtons2D = bar.ToList();
            return manager;
        }

        public static Material Material(string name)
        {
            return Resources.Load<Material>("Materials/" + name);
        }
    }
}
