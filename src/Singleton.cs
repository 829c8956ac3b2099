/*
 * Gives each MonoBehaviour type T one shared instance, found lazily under a lock. Instance reuses
 * an existing scene object or else creates a bare GameObject that persists across scene loads.
 * InstanceResouces instead instantiates a named prefab under the ViewManager object. Once any T
 * instance is destroyed, the static flag makes both return null for that T.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    private static object _lock = new object();

/// <summary>
/// Inits the instance.
/// </summary>
    public abstract void Init();
    public static T Instance {
        get {
            if (applicationIsQuitting) {
                return null ;
            }
            lock (_lock) {
                if (_instance == null) {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // With more than one T in the scene, the first one found is returned and
                    // nothing is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1) {
                        return _instance;
                    }

                    if (_instance == null) {
                        GameObject go = new GameObject();
                        _instance = go.AddComponent<T>();
                        go.name = "(singleton)" + typeof(T);
						DontDestroyOnLoad(go);
                    }
                }

                return _instance;
            }
        }
    }
    protected static T InstanceResouces(string resourceName) {
        if (applicationIsQuitting) {
            return null ;
        }
        lock (_lock) {
            if (_instance == null) {
                _instance = (T)FindObjectOfType(typeof(T));
                if (FindObjectsOfType(typeof(T)).Length > 1) {
                    return _instance;
                }
                if (_instance == null) {
                    GameObject prefab = Resources.Load("Prefabs/" + resourceName, typeof(GameObject)) as GameObject;
                    // Parenting to ViewManager.Instance.gameObject creates the ViewManager
                    // singleton first if it does not exist yet.
                    GameObject child = NGUITools.AddChild(ViewManager.Instance.gameObject, prefab);
                    child.layer = 5;
                    _instance = child.GetComponent<T>();
                    child.name = "(singleton) " + typeof(T);
					DontDestroyOnLoad(prefab);
                }

                return _instance;
            }
            return _instance;
        }
    }

    public void OnDestroy() {
        applicationIsQuitting = true ;
    }
    private static bool applicationIsQuitting = false ;
}
