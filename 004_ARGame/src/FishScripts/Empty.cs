/*
 * MonoBehaviour with no members, usable only as an empty component.
 */
using UnityEngine;
namespace FishScripts
{
    public class Empty : MonoBehaviour
    {

    }
}
