// Stand-in for Stan's Assets' SA_Singleton<T> (the Android Native plugin's singleton base): the
// one T in the scene, made on its own surviving object on first use.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<T>();
                }
            }
            return mInstance;
        }
    }
}
