/*
 * Returns its object to the pool on a global "Destory" event, or on its own after a fixed count of
 * physics ticks, and subscribes again each time the pooled object is enabled.
 */
using UnityEngine;

public class MonoDestory : MonoBehaviour
{
    float time;
    private void OnEnable()
    {
        GlobalEvent.AddEvent("Destory", DestroyPoolS);
        time = 0;
    }

    public void DestroyPoolS(params object [] obj)
    {
        // Unsubscribes first so a reused pooled object keeps no stale handler.
        GlobalEvent.RemoveEvent("Destory", DestroyPoolS);
        GameObjectManager.DestroyGameObjectByPool(gameObject);
    }
    public void DestroyPool()
    {
        GlobalEvent.RemoveEvent("Destory", DestroyPoolS);
        GameObjectManager.DestroyGameObjectByPool(gameObject);
    }

    private void FixedUpdate()
    {
        // Counts FixedUpdate calls, so this fires on the 182nd call after enabling, about 3.6 s at
        // Unity's default 0.02 s step.
        if (time > 180)
        {
            DestroyPoolS(null);
            time = 0;
        }

        time++;
    }
}
