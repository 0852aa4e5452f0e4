/*
 * Carries the texture, color and size that PlayerUtils.SetEyesAim passes unchanged to whatever
 * handles PlayerInvoke's eye aim event.
 */
using UnityEngine;

namespace HRKit.Player.Internal {

    public class EyesAimData {
        public Texture2D texture;
        public Color color;
        public Vector2 size;

        public EyesAimData(Texture2D texture, Color color, Vector2 size) {
            this.texture = texture;
            this.color = color;
            this.size = size;
        }
    } // EyesAimData
} // HRKit.Player.Internal
