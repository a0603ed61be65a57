/*
 * Generic MonoBehaviour singleton. The first instance whose Awake runs with IsTheSingleton set
 * becomes the shared instance, and reading Instance creates a new GameObject carrying the
 * component when none exists yet. A later duplicate logs an error and clears its own
 * IsTheSingleton flag. Subclasses add setup through Init, which Awake calls, or by overriding
 * Awake and calling base.Awake.
 */
using UnityEngine;
using System;

/// <summary>
/// Manager singleton.
/// </summary>
public class ManagerSingleton<T> : MonoBehaviour where T : Component
{
    //The real Single Instance.
    protected static T _instance;

    //Name use preferentially on the gameObject ignore if name not provided.
    public static string SingletonName
    {
        get
        {
            return typeof(T).ToString()+"Singleton";
        }
    }
    
    static ManagerSingleton()
    {
    }
    
    /// Instantiate the singleton and setup the Scene Monobehaviour auto-clean up stuff.
    public static void Instantiate()
    {
        if (ManagerSingleton<T>._instance != null)
        {
            return;
        }

        GameObject gO = new GameObject(SingletonName);
        // AddComponent runs Awake immediately, and that Awake is what normally fills _instance; a
        // null result is reported for generic component types.
        T _i = gO.AddComponent<T>();
        if(_i == null)
        {
            Debug.LogError("ManagerSingleton does not support generics monobehaviour ("+typeof(T).ToGenericTypeString()+") except if you added manually in the scene first... because Unity3D Add Component function does not support Generics Mono Behaviour.");
            return;
        }

        if (ManagerSingleton<T>._instance != null && !(ManagerSingleton<T>._instance as ManagerSingleton<T>).IsTheSingleton)
        {
            Debug.LogError("ManagerSingleton - The ManagerSingleton "+typeof(T)+" is not overriding correctly the Awake VIRTUAL function. Please do it to prevent null pointer !");
        }
    }

    /// Determines if is valid.
    /// <returns>The valid.</returns>
    public static bool IsValid()
    {
        return ManagerSingleton<T>._instance != null;
    }

    public static T Instance
    {
        get
        {
            // Every read goes through Instantiate, so reading Instance when no instance exists
            // creates one.
            Instantiate();
            return ManagerSingleton<T>._instance;
        }
    }
    
    public bool IsTheSingleton = true;

    #region Methods
    /// Awake.
    protected virtual void Awake()
    {
        if(ManagerSingleton<T>._instance == null)
        {
            // An instance whose IsTheSingleton was cleared in the Inspector never claims the slot.
            if(IsTheSingleton)
                ManagerSingleton<T>._instance = this as T;
        }
        else if(IsTheSingleton)
        {
            Debug.LogError("ManagerSingleton - "+typeof(T).ToString()+" - you have two singleton of this type - please disable one, currently I disable the second one automatically");
            IsTheSingleton = false;
        }
        
        // Init runs for duplicates too, after their flag has been cleared.
        Init();
    }
    
    protected virtual void Init()
    {
    }
    #endregion
}
