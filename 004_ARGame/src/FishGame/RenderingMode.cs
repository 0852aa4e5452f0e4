/*
 * Names four material rendering modes, from opaque through transparent.
 */
using UnityEngine;

namespace FishGame
{
    public enum RenderingMode
    {
        Opaque, Cutout, Fade, Transparent
    }
}
