/*
 * Lazy singleton base for MonoBehaviour types. The first read of Instance finds an existing T or,
 * if there is none, creates a GameObject named after T and adds T to it. A found instance is kept
 * across scene loads.
 */
using UnityEngine;

/// <summary>
/// Class for making Singleton from MonoBehavior
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's bool test treats a destroyed object as false, so a cached instance that has
            // been destroyed is looked up again.
            if (!_instance)
            {
                _instance = FindObjectOfType<T>();
                if (!_instance)
                {
                    GameObject go = new GameObject();
                    go.name = typeof(T).ToString();
                    Instantiate(go);
                    _instance = go.AddComponent<T>();
                }
                else
                {
                    // When the found object has a parent, that parent (one level up only) is the
                    // one kept across loads.
                    if (_instance.gameObject.transform.parent)
                    {
                        DontDestroyOnLoad(_instance.transform.parent.gameObject);
                    }
                    else
                    {
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
            }
            return _instance;
        }
    }
}
