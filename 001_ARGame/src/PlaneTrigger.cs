/*
 * When a collider whose name contains "Fireball" enters the trigger, spawns a copy of go at this
 * object's position and then destroys this object; other colliders only log 2121.
 */
using UnityEngine;

public class PlaneTrigger : MonoBehaviour
{

    public GameObject go;

    void Start()
    {
    }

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
