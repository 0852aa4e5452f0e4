/*
 * Declares enumerations for airplane damage levels and game modes; nothing here holds behavior.
 */
using UnityEngine;

namespace ARGame
{
    public enum AirPlaneLevel
    {
        Damage1,
        Damage2,
        Damage3,
        Damage_Boss,
        Damage_BBoss,
    }

    public enum GameMode
    {
        None,
        HPMode,
        TimeMode,
        MusthMode,
    }
}
