/*
 * Generic base giving each subclass a static GetInstance that finds and caches the scene object.
 * Its Awake keeps the object across scene loads but destroys it when another of the same type
 * exists.
 */
using UnityEngine;
[DisallowMultipleComponent]
public class Singleton<T> : MonoBehaviour where T: MonoBehaviour 
{
    protected static T instance;
    public static T GetInstance
    {
        get {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if(instance == null)
                {
                    // Nothing is cached on a miss, so the next call searches again.
                    return default(T);
                }
            }
            return instance;
        }
        
    }
    public void Awake()
    {
        DontDestroyOnLoad(this);
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
