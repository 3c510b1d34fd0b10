using Midetra.ObjectPool;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extensions for <see cref="GameObject"/> and <see cref="Component"/>
/// to simplify the usage of <see cref="ObjectPool"/>.
/// <para>
/// Example usage:
/// <code>
/// public class Example : MonoBehabiour
/// {
///     public Text prefabToPool;
///     public Transform parent;
/// 
///     void Start()
///     {
///         // create an empty pool for the prefab.
///         prefabToPool.CreatePool(10);
///         // uses ObjectPool.Spawn to create or reuse an instance 
///         var obj = prefabToPool.Spawn(parent, Vector3.left, Quaternion.identity);
///     }
///     // uses ObjectPool.Recycle to return the instance on the pool for later reuse
///     void OnMouseUp() { obj.Recycle(); }
/// }
/// </code>
/// </para>
/// </summary>
public static class ObjectPoolExtensions
{
    #region CreatePool<T>

    /// <summary>
    /// Creates an empty pool for the prefab; instances are made on demand by Spawn.
    /// </summary>
    public static void CreatePool<T>(this T prefab) where T : Component
    {
        ObjectPool.CreatePool<T>(prefab, 0);
    }

    /// <summary>
    /// Pre-instantiates initialPoolSize instances so the first spawns need not instantiate.
    /// </summary>
    public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
    {
        ObjectPool.CreatePool<T>(prefab, initialPoolSize);
    }

    /// <summary>
    /// GameObject overload of CreatePool; the pool starts empty.
    /// </summary>
    public static void CreatePool(this GameObject prefab) 
    {
        ObjectPool.CreatePool(prefab, 0);
    }

    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        ObjectPool.CreatePool(prefab, initialPoolSize);
    }

    #endregion

    #region Spawn<T>

    /// <summary>
    /// Thin wrapper over ObjectPool.Spawn; the other Spawn overloads fill in defaults and call the
    /// same method.
    /// </summary>
    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, parent, position, rotation);
    }

    /// <summary>
    /// A null parent leaves the spawned instance at the scene root.
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, null, position, rotation);
    }

    /// <summary>
    /// Spawns with no rotation, using Quaternion.identity.
    /// </summary>
    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, parent, position, Quaternion.identity);
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, null, position, Quaternion.identity);
    }

    /// <summary>
    /// Spawns at Vector3.zero with no rotation; with a parent that origin is passed along with the
    /// parent transform.
    /// </summary>
    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Spawns at the root with zero position and identity rotation.
    /// </summary>
    public static T Spawn<T>(this T prefab) where T : Component
    {
        return ObjectPool.Spawn<T>(prefab, null, Vector3.zero, Quaternion.identity);
    }

    #endregion

    #region Spawn<GameObject>

    /// <summary>
    /// GameObject counterpart of the generic Spawn, with the same defaults in the shorter overloads
    /// below.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)  
    {
        return ObjectPool.Spawn(prefab, parent, position, rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, null, position, rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, parent, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    #endregion

    #region Recycle<T>

    /// <summary>
    /// Call this on a spawned instance, not on the prefab, to return it to its pool.
    /// </summary>
    public static void Recycle<T>(this T obj) where T : Component
    {
        ObjectPool.Recycle<T>(obj);
    }

    /// <summary>
    /// GameObject counterpart of Recycle; pass the instance, not the prefab.
    /// </summary>
    public static void Recycle(this GameObject obj) 
    {
        ObjectPool.Recycle(obj);
    }

    /// <summary>
    /// Call this on the prefab; every instance spawned from it goes back to the pool.
    /// </summary>
    public static void RecycleAll<T>(this T prefab) where T : Component
    {
        ObjectPool.RecycleAll<T>(prefab);
    }

    public static void RecycleAll(this GameObject prefab)
    {
        ObjectPool.RecycleAll(prefab);
    }

    #endregion

    #region Pool/Spawned Count

    /// <summary>
    /// Counts instances waiting in the pool, not those currently spawned.
    /// </summary>
    public static int CountPooled<T>(this T prefab) where T : Component
    {
        return ObjectPool.CountPooled<T>(prefab);
    }

    public static int CountPooled(this GameObject prefab)
    {
        return ObjectPool.CountPooled(prefab);
    }

    /// <summary>
    /// Counts instances currently out of the pool for this prefab.
    /// </summary>
    public static int CountSpawned<T>(this T prefab) where T : Component
    {
        return ObjectPool.CountSpawned<T>(prefab);
    }

    public static int CountSpawned(this GameObject prefab)
    {
        return ObjectPool.CountSpawned(prefab);
    }

    #endregion

    #region GetSpawned

    /// <summary>
    /// Stores the spawned instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetSpawned(_textList); // get spawned instances without extra memory allocation
    /// Debug.Log("There are " + _textList.Count + " spawned instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<GameObject> GetSpawned(this GameObject prefab, List<GameObject> list, bool appendList)
    {
        return ObjectPool.GetSpawned(prefab, list, appendList);
    }

    /// <summary>
    /// Stores the spawned instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetSpawned(_textList); // get spawned instances without extra memory allocation
    /// Debug.Log("There are " + _textList.Count + " spawned instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<GameObject> GetSpawned(this GameObject prefab, List<GameObject> list)
    {
        // Passes appendList false, so the list is filled from scratch rather than added to.
        return ObjectPool.GetSpawned(prefab, list, false);
    }

    /// <summary>
    /// Returns a list with all spawned instances from this prefab.
    /// </summary>
    public static List<GameObject> GetSpawned(this GameObject prefab)
    {
        // Passing a null list makes ObjectPool provide the list, so each call may allocate.
        return ObjectPool.GetSpawned(prefab, null, false);
    }

    /// <summary>
    /// Stores the spawned instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetSpawned(_textList); // get spawned instances without extra memory allocation
    /// Debug.Log("There are " + _textList.Count + " spawned instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<T> GetSpawned<T>(this T prefab, List<T> list, bool appendList) where T : Component
    {
        return ObjectPool.GetSpawned<T>(prefab, list, appendList);
    }

    /// <summary>
    /// Stores the spawned instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetSpawned(_textList); // get spawned instances without extra memory allocation
    /// Debug.Log("There are " + _textList.Count + " spawned instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<T> GetSpawned<T>(this T prefab, List<T> list) where T : Component
    {
        // Passes appendList false, so existing entries are not kept.
        return ObjectPool.GetSpawned<T>(prefab, list, false);
    }

    /// <summary>
    /// Returns a list with all spawned instances from this prefab.
    /// </summary>
    public static List<T> GetSpawned<T>(this T prefab) where T : Component
    {
        // A null list is passed, so the returned list comes from ObjectPool.
        return ObjectPool.GetSpawned<T>(prefab, null, false);
    }

    #endregion

    #region GetPooled

    /// <summary>
    /// Stores the pooled instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetPooled(_textList); // get pooled instances without extra memory allocation
    /// Debug.Log("Currently there are " + _textList.Count + " pooled instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<GameObject> GetPooled(this GameObject prefab, List<GameObject> list, bool appendList)
    {
        return ObjectPool.GetPooled(prefab, list, appendList);
    }

    /// <summary>
    /// Stores the pooled instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetPooled(_textList); // get pooled instances without extra memory allocation
    /// Debug.Log("Currently there are " + _textList.Count + " pooled instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<GameObject> GetPooled(this GameObject prefab, List<GameObject> list)
    {
        // Passes appendList false, so the list is filled from scratch rather than added to.
        return ObjectPool.GetPooled(prefab, list, false);
    }

    /// <summary>
    /// Returns a list with all pooled instances of this prefab.
    /// </summary>
    public static List<GameObject> GetPooled(this GameObject prefab)
    {
        // A null list is passed, so the returned list comes from ObjectPool.
        return ObjectPool.GetPooled(prefab, null, false);
    }

    /// <summary>
    /// Stores the pooled instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetPooled(_textList); // get pooled instances without extra memory allocation
    /// Debug.Log("Currently there are " + _textList.Count + " pooled instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<T> GetPooled<T>(this T prefab, List<T> list, bool appendList) where T : Component
    {
        return ObjectPool.GetPooled<T>(prefab, list, appendList);
    }

    /// <summary>
    /// Stores the pooled instances in the given collection. Is obligatory to inform the list.
    /// <remarks>This is useful to avoid extra memory allocation every time a list is required.</remarks>
    /// <para>
    /// <code language="cs">
    /// Text prefab = ... // some prefab
    /// List<Text> _textList = new List<Text>();
    /// prefab.GetPooled(_textList); // get pooled instances without extra memory allocation
    /// Debug.Log("Currently there are " + _textList.Count + " pooled instances");
    /// </code>
    /// </para>
    /// </summary>
    public static List<T> GetPooled<T>(this T prefab, List<T> list) where T : Component
    {
        return ObjectPool.GetPooled<T>(prefab, list, false);
    }

    /// <summary>
    /// Returns a list with all pooled instances of this prefab.
    /// </summary>
    public static List<T> GetPooled<T>(this T prefab) where T : Component
    {
        return ObjectPool.GetPooled<T>(prefab, null, false);
    }

    #endregion

    #region Destroy pool/all

    /// <summary>
    /// Destroys the idle pooled instances of the prefab; spawned ones are handled by DestroyAll.
    /// </summary>
    public static void DestroyPooled(this GameObject prefab)
    {
        ObjectPool.DestroyPooled(prefab);
    }

    /// <summary>
    /// Uses the component's gameObject because ObjectPool.DestroyPooled takes a GameObject.
    /// </summary>
    public static void DestroyPooled<T>(this T prefab) where T : Component
    {
        ObjectPool.DestroyPooled(prefab.gameObject);
    }

    /// <summary>
    /// Destroys every instance of the prefab, both pooled and spawned.
    /// </summary>
    public static void DestroyAll(this GameObject prefab)
    {
        ObjectPool.DestroyAll(prefab);
    }

    /// <summary>
    /// Uses the component's gameObject because ObjectPool.DestroyAll takes a GameObject.
    /// </summary>
    public static void DestroyAll<T>(this T prefab) where T : Component
    {
        ObjectPool.DestroyAll(prefab.gameObject);
    }

    #endregion
}
