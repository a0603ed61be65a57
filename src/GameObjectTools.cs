using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Helpers for walking hierarchies and loading prefabs from Resources folders.
/// </summary>
public static class GameObjectTools 
{
    #region Utilitaries
    public const string kResourcesFolder = "Resources/";
    
    /// <summary>
    /// Gets all components in child items.
    /// </summary>
    /// <returns>All components in child.</returns>
    /// <param name="parentTransform">Parent transform.</param>
    /// <param name="isReccursive">If set to <c>true</c> is reccursive.</param>
    /// <param name="skipDisableIfInstantiated">If set to <c>true</c> skips inactive objects.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static List<T> GetAllComponentsInChildren<T>(Transform parentTransform, bool isReccursive = true, bool skipDisableIfInstantiated = false) where T : Component
    {
        // Do a single get from child to avoid multiple allocation
        List<T> resultAllComponents = new List<T>();
        
        // Iterating a Transform visits direct children only; the recursion below provides the
        // depth when isReccursive is set.
        foreach (Transform child in parentTransform)
        {
            // The parent itself is never checked, only what lies below it.
            T component = child.GetComponent<T>();
            
            if(component != null)
            {
                // we check here gameObject of the parent instead of each or each children component
                if(skipDisableIfInstantiated && component.gameObject && !component.gameObject.activeSelf)
                    continue;
                else
                    resultAllComponents.Add(component);
            }
            // Depth-first: a child's own component comes before its descendants'.
            if(isReccursive)
                resultAllComponents.AddRange(GetAllComponentsInChildren<T>(child, isReccursive, skipDisableIfInstantiated));
        }

        return resultAllComponents;
    }
    
    /// <summary>
    /// Gets all components in children.
    /// </summary>
    /// <returns>All components in children.</returns>
    /// <param name="parentTransforms">Parent transforms.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static List<T> GetAllComponentsInChildren<T>(ICollection<Transform> parentTransforms, bool isReccursive = true, bool skipDisableIfInstantiated = false) where T : Component
    {
        // Do a single get from child to avoid multiple allocation
        List<T> resultAllComponents = new List<T>();
        
        foreach (Transform parentTransform in parentTransforms)
        {
            // Results are joined in collection order, so a transform listed twice, or nested
            // inside another listed one, yields duplicates.
            resultAllComponents.AddRange(GameObjectTools.GetAllComponentsInChildren<T>(parentTransform, isReccursive, skipDisableIfInstantiated));
        }
        return resultAllComponents;
    }
    
    /// <summary>
    /// Gets all components in children.
    /// </summary>
    /// <returns>All components in children.</returns>
    /// <param name="parentObjects">Parent objects.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static List<T> GetAllComponentsInChildrenOfObjects<T>(ICollection<UnityEngine.Object> parentObjects, bool isReccursive = true, bool skipDisableIfInstantiated = false) where T : Component
    {
        // Do a single get from child to avoid multiple allocation
        List<T> resultAllComponents = new List<T>();
        
        foreach (UnityEngine.Object parentObject in parentObjects)
        {
            // Entries that are not GameObjects are ignored. Unlike the Transform overload, the
            // object's own T is included whatever its active state.
            GameObject parentGo = parentObject as GameObject;
            if(parentGo)
            {
                T component = parentGo.transform.GetComponent<T>();
                if(component != null)
                {
                    resultAllComponents.Add(component);
                }
                resultAllComponents.AddRange(GetAllComponentsInChildren<T>(parentGo.transform, isReccursive, skipDisableIfInstantiated));
            }
        }
        return resultAllComponents;
    }
    
    public static void ChangeTransformToIndentity(Transform transf)
    {
        // Resets the transform relative to its parent, not in world space.
        transf.localPosition     = Vector3.zero;
        transf.localRotation     = Quaternion.identity;
        transf.localScale        = Vector3.one;
    }
    
    /// <summary>
    /// Adds the component on all childs.
    /// </summary>
    /// <param name="parentTransform">Parent transform.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void AddComponentOnAllChilds<T>(Transform parentTransform) where T : Component
    {
        foreach (Transform child in parentTransform)
        {
            // Adds to every descendant but not to the parent; a child that already has T gets
            // another one.
            child.gameObject.AddComponent<T>();
            GameObjectTools.AddComponentOnAllChilds<T>(child);
        }
    }
    
    /// <summary>
    /// Instanciates the from ressource.
    /// </summary>
    /// <returns>The from ressource.</returns>
    /// <param name="ressourceName">Ressource name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T InstanciateFromRessource<T>(string ressourceName) where T : Component
    {
        // The name is relative to a Resources folder, without extension; if it is missing, the
        // error is logged and null is returned.
        UnityEngine.Object prefab = Resources.Load(ressourceName);
        T instanciatedScript = null;
        if(prefab != null)
        {
            GameObject instanciatedRessource = (prefab as GameObject);
            if(instanciatedRessource != null)
            {
                // If the prefab lacks T, null is returned but the instance is still created in the
                // scene.
                instanciatedScript = ((GameObject)GameObject.Instantiate(instanciatedRessource)).GetComponent<T>();
            }
            else
            {
                Debug.LogError(">>>>>>>>> InstanciateFromRessource [ "+ressourceName+"] -- couldn't cast to Game Object !!!");
            }
        }
        else
        {
            Debug.LogError(">>>>>>>>> InstanciateFromRessource [ "+ressourceName+"] -- ressources not found !!!");
        }
        return instanciatedScript;
    }
    
    /// <summary>
    /// Gets the component from ressource.
    /// </summary>
    /// <returns>The component from ressource.</returns>
    /// <param name="ressourceName">Ressource name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T GetComponentFromRessource<T>(string ressourceName) where T : Component
    {
        UnityEngine.Object prefab = Resources.Load(ressourceName);
        T instanciatedScript = null;
        if(prefab != null)
        {
            GameObject instanciatedRessource = (prefab as GameObject);
            if(instanciatedRessource != null)
            {
                // Returns the component on the prefab asset itself; no instance is created.
                instanciatedScript = instanciatedRessource.GetComponent<T>();
            }
            else
            {
                Debug.LogError(">>>>>>>>> GetComponentFromRessource [ "+ressourceName+"] -- couldn't cast to Game Object !!!");
            }
        }
        else
        {
            Debug.LogError(">>>>>>>>> GetComponentFromRessource [ "+ressourceName+"] -- ressources not found !!!");
        }
        return instanciatedScript;
    }
    
    /// <summary>
    /// "Assets/Resources/Ui/Popup.prefab" becomes "Ui/Popup". The match is case-sensitive; if the
    /// folder is absent, IndexOf gives -1 and the substring starts at index 9.
    /// </summary>
    public static string GetResourcesPath(string path)
    {
        //xxx/resources/CC3DummyPlayer/Bip01-prefab.prefab
        int indexStart  = path.IndexOf(kResourcesFolder) + kResourcesFolder.Length;
        string extension = Path.GetExtension(path);
        string resourcePath = path.Substring(indexStart);
        if (string.IsNullOrEmpty(extension))
            return resourcePath;
        // Replace strips every occurrence of the extension text, not only the final one.
        return resourcePath.Replace(extension, string.Empty);
    }
    
    public static string GetBundleNameFromPath(string path)
    {
        // "Ui/Popup.prefab" gives "Popup"; any directory part is dropped.
        return Path.GetFileNameWithoutExtension(path);
    }
    #endregion
}
