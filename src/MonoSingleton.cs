/*
 * Lazily finds and caches the single scene instance of T under a lock; the static cache is
 * separate for each T.
 */
using UnityEngine;

/// <summary>
/// Monobehaviour single ton.
/// 모노비헤비어 싱글톤에 OnDestroy 처리 추가
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();

    static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                // Unity's overloaded null check is also true for a destroyed object, so the lookup
                // runs again.
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                }

                return _instance;
            }
        }
    }

    public void OnDestroy()
    {

        applicationIsQuitting = true;
    }
}
