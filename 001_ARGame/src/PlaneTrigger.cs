/*
 * When a collider whose name contains "Fireball" enters the trigger, spawns a copy of go at this
 * object's position and then destroys this object; other colliders only log 2121.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class PlaneTrigger : MonoBehaviour
{

    public GameObject go;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other)
    {
        print(2121);
        if (other.name.Contains("Fireball"))
        {
            GameObject fx = Instantiate(go);
            fx.transform.position = transform.position;
            Destroy(gameObject);
        }

    }
}
