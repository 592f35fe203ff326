// Stand-in for the HOTween tween library (Holoville.HOTween), which can't be had here: it is not
// served by any package registry. A small working replacement for the calls the scripts make.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Starts tweens and runs every tween and sequence once a frame.
    /// </summary>
    public static class HOTween
    {
        private static readonly List<ITween> running = new List<ITween>();
        private static HOTweenComponent driver;

        /// <summary>
        /// Moves a Vector3 or Quaternion property (or field) of target from its value now to
        /// endValue over duration seconds of scaled time, easing out as HOTween does by default.
        /// </summary>
        public static Tweener To(object target, float duration, string propertyName, object endValue)
        {
            if (target == null)
            {
                Debug.LogError("HOTween: no target to tween");
                return null;
            }

            var type = target.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            PropertyInfo property = type.GetProperty(propertyName, flags);
            FieldInfo field = property == null ? type.GetField(propertyName, flags) : null;
            Type valueType = property != null ? property.PropertyType : field != null ? field.FieldType : null;

            if (valueType == null || (property != null && (!property.CanRead || !property.CanWrite)))
            {
                Debug.LogError("HOTween: " + type.Name + " has no property " + propertyName + " to tween");
                return null;
            }
            if ((valueType != typeof(Vector3) && valueType != typeof(Quaternion)) || endValue == null || endValue.GetType() != valueType)
            {
                Debug.LogError("HOTween: " + type.Name + "." + propertyName + " can't be tweened to " + endValue);
                return null;
            }

            Func<object> get;
            Action<object> set;
            if (property != null)
            {
                get = () => property.GetValue(target, null);
                set = value => property.SetValue(target, value, null);
            }
            else
            {
                get = () => field.GetValue(target);
                set = value => field.SetValue(target, value);
            }

            var tweener = new Tweener(target, duration, get(), endValue, set);
            Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Runs a tween or sequence from the next frame on.
        /// </summary>
        internal static void Add(ITween tween)
        {
            if (!running.Contains(tween))
            {
                running.Add(tween);
            }

            // A destroyed object equals null, so a driver lost with its object is made again.
            if (driver == null)
            {
                var go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenComponent>();
            }
        }

        /// <summary>
        /// Advances every running tween by deltaTime seconds and drops the finished ones.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                bool done;
                try
                {
                    done = tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError("HOTween: " + e);
                    done = true;
                }

                if (done)
                {
                    running.Remove(tween);
                }
            }
        }

        /// <summary>
        /// Whether obj is a Unity object that has been destroyed.
        /// </summary>
        internal static bool IsDestroyed(object obj)
        {
            var unityObject = obj as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }
    }

    /// <summary>
    /// Something the HOTween component advances each frame.
    /// </summary>
    internal interface ITween
    {
        /// <summary>
        /// Advances by deltaTime seconds; true when finished.
        /// </summary>
        bool Advance(float deltaTime);
    }

    /// <summary>
    /// The component, on a hidden object kept across scene loads, that runs the tweens.
    /// </summary>
    internal class HOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
