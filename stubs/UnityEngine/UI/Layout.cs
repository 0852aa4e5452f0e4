// Part of the engine stand-in: stands in for UnityEngine.UI LayoutGroup, GridLayoutGroup, Shadow and Outline (settings only; nothing is laid out or drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
    }

    public class Shadow : UIBehaviour { }

    public class Outline : Shadow { }
}
