/*
 * Hides its own game object as soon as any collider enters its trigger, so the effect disappears
 * on contact.
 */
using UnityEngine;

public class FXTrigger : MonoBehaviour
{
    void Awake()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);
    }
}
