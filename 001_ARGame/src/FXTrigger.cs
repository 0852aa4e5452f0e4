/*
 * Hides its own game object as soon as any collider enters its trigger, so the effect disappears
 * on contact.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class FXTrigger : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);
    }
}
