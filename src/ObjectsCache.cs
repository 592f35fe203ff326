using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Objects cache.
/// </summary>
public class ObjectsCache: MonoBehaviour
{

    /// <summary>
    /// The shared objects cache.
    /// </summary>
    public static ObjectsCache SharedObjectsCache;

    /// <summary>
    /// The objects.
    /// </summary>
    public List<KeyValuePair<string, CachedObject>> Objects = new List<KeyValuePair<string, CachedObject>>();

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The last ObjectsCache to wake becomes the shared one.
        SharedObjectsCache = this;
    }

    /// <summary>
    /// Inits the objects.
    /// </summary>
    /// <returns>The objects.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="name">Name.</param>
    /// <param name="count">Count.</param>
    public GameObject[] InitObjects(GameObject obj, string name, int count)
    {
        GameObject[] objects = new GameObject[count];
        for(int i = 0; i < count; i++)
        {
            // Copies are deactivated and named after the key before they are listed, so the pool
            // only ever gains idle objects. Nothing shown removes entries.
            GameObject copy = Instantiate(obj) as GameObject;
            copy.SetActiveRecursively(false);
            copy.name = name;
            // Several entries share one name, and every lookup scans the whole list.
            Objects.Add(new KeyValuePair<string, CachedObject>(name, new CachedObject() { GameObject = copy, IsDisableTimeouted = false }));
            objects[i] = copy;
        }

        return objects;
    }

    /// <summary>
    /// Inits the objects.
    /// </summary>
    /// <returns>The objects.</returns>
    /// <param name="name">Name.</param>
    /// <param name="count">Count.</param>
    public GameObject[] InitObjects(string name, int count)
    {
        // The empty template is only copied, so it does not stay in the scene.
        GameObject template = new GameObject(name);
        GameObject[] objects = InitObjects(template, name, count);
        // The copies already exist at this point, so the template can be destroyed.
        Destroy(template);
        return objects;
    }

    /// <summary>
    /// Checks the objects.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="name">Name.</param>
    /// <param name="count">Count.</param>
    public void CheckObjects(GameObject obj, string name, int count)
    {
        int disabled = 0;
        foreach (var pair in Objects)
        {
            // These checks skip entries whose object has been destroyed.
            if(pair.Value != null)
            {
                if (pair.Value.GameObject != null)
                {
                    if (pair.Key == name && (!pair.Value.GameObject.activeSelf))
                    {
                        disabled++;
                    }
                }
            }
        }

        // Only the shortfall is created. With count 3 and one idle copy, two are made. With two
        // idle copies and count 1, none are made.
        if(count - disabled > 0)
        {
            InitObjects(obj, name, count - disabled);
        }
    }

    /// <summary>
    /// Checks the objects.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="count">Count.</param>
    public void CheckObjects(string name, int count)
    {
        int disabled = 0;
        foreach (var pair in Objects)
        {
            if (pair.Value != null)
            {
                if (pair.Value.GameObject != null)
                {
                    if (pair.Key == name && (!pair.Value.GameObject.activeSelf))
                    {
                        disabled++;
                    }
                }
            }
        }

        if (count - disabled > 0)
        {
            InitObjects(name, count - disabled);
        }
    }

    /// <summary>
    /// Gets the game object.
    /// </summary>
    /// <returns>The game object.</returns>
    /// <param name="name">Name.</param>
    public GameObject GetGameObject(string name)
    {
        // After this check at least one idle entry with this name exists, and the first one found
        // is activated.
        CheckObjects(name, 1);
        foreach (var pair in Objects)
        {
            if (pair.Key == name && (!pair.Value.GameObject.activeSelf))
            {
                pair.Value.GameObject.SetActiveRecursively(true);
                return pair.Value.GameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the game object.
    /// </summary>
    /// <returns>The game object.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="name">Name.</param>
    public GameObject GetGameObject(GameObject obj, string name)
    {
        CheckObjects(obj, name, 1);
        foreach (var pair in Objects)
        {
            if (pair.Key == name && (pair.Value.GameObject != null) && (!pair.Value.GameObject.activeSelf))
            {
                pair.Value.GameObject.SetActiveRecursively(true);
                return pair.Value.GameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the game object.
    /// </summary>
    /// <returns>The game object.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="position">Position.</param>
    /// <param name="name">Name.</param>
    public GameObject GetGameObject(GameObject obj, Vector3 position, string name)
    {
        GameObject o = GetGameObject(obj, name);
        // The position is set after activation, so OnEnable runs at the object's previous
        // position.
        o.transform.position = position;
        return o;
    }

    /// <summary>
    /// Disables the object.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void DisableObject(GameObject obj)
    {
        // Any pending timeout flag on the entry is left as it is.
        obj.SetActiveRecursively(false);
    }

    /// <summary>
    /// Disables the object.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="time">Time.</param>
    /// <param name="callback">Callback.</param>
    public void DisableObject(GameObject obj, float time, Action callback = null)
    {
        // For an object not in the pool the default pair has a null Value. Such an object is
        // disabled at once and the callback is not run.
        CachedObject cached = Objects.FirstOrDefault(pair => pair.Value.GameObject == obj).Value;
        if (cached == null)
        {
            Debug.Log("Obj");
            obj.SetActiveRecursively(false);
            return;
        }

        // Calling this again restarts the timeout and replaces the callback.
        cached.IsDisableTimeouted = true;
        cached.DisableTimeout = time;
        cached.OnDisable = callback;
    }

    /// <summary>
    /// Fixs the update.
    /// </summary>
    void FixedUpdate()
    {
        // Count is read on every pass, so entries added by a callback in this loop are still
        // visited. A foreach would throw here.
        for (int i = 0; i < Objects.Count; i++)
        {
            var pair = Objects.ElementAt(i);
            // Only active objects count down. An object deactivated some other way keeps its
            // remaining time and resumes when reactivated.
            if (pair.Value.IsActive)
            {
                if (pair.Value.IsDisableTimeouted)
                {
                    pair.Value.DisableTimeout -= Time.fixedDeltaTime;
                    // This fires only below zero. A timeout of 0.05 with 0.02 steps gives 0.03,
                    // 0.01, then −0.01, so it fires on the third step.
                    if (pair.Value.DisableTimeout < 0)
                    {
                        // The flag is cleared before the callback, so a new timeout set by the
                        // callback is kept.
                        pair.Value.IsDisableTimeouted = false;
                        if (pair.Value.OnDisable != null)
                        {
                            // The callback runs while the object is still active.
                            pair.Value.OnDisable();
                        }
                        DisableObject(pair.Value.GameObject);
                    }
                }
            }
        }
    }
}
