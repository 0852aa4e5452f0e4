/*
 * Declares a component that adds no fields or behaviour of its own.
 */
namespace AirPlaneGameScripts
{
    using UnityEngine;

    public class Empty : MonoBehaviour
    {
    }
}
