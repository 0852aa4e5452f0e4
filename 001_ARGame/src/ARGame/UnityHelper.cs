using UnityEngine;

namespace ARGame
{
    /// <summary>
    /// 查找子节点: the first descendant with that exact name, inactive ones included, depth-first; null when none.
    /// </summary>
    public static class UnityHelper
    {
        public static Transform FinTheChildNode(this GameObject goParent, string childName)
        {
            foreach (Transform child in goParent.transform)
            {
                if (child.name == childName) return child;
                Transform found = FinTheChildNode(child.gameObject, childName);
                if (found != null) return found;
            }
            return null;
        }
    }
}
