/*
 * Declares a component that adds no fields or behaviour of its own.
 */
namespace AirPlaneGameScripts
{
    using UnityEngine;
    using System.Runtime.CompilerServices;

    public class Empty : MonoBehaviour
    {
    }
}
