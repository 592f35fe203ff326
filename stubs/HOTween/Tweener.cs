// Stand-in for HOTween's Tweener (Holoville.HOTween), which can't be had here: HOTween is not
// served by any package registry. It moves one Vector3 or Quaternion value.
using System;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// A tween of one property, made by <see cref="HOTween.To"/>.
    /// </summary>
    public class Tweener : ITween
    {
        private readonly object target;
        private readonly float duration;
        private readonly object startValue;
        private readonly object endValue;
        private readonly Action<object> setValue;
        private float elapsed;

        internal Tweener(object target, float duration, object startValue, object endValue, Action<object> setValue)
        {
            this.target = target;
            this.duration = duration;
            this.startValue = startValue;
            this.endValue = endValue;
            this.setValue = setValue;
        }

        bool ITween.Advance(float deltaTime)
        {
            // The tween ends with its target.
            if (HOTween.IsDestroyed(target))
            {
                return true;
            }

            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            // HOTween's default ease, EaseOutQuad.
            float eased = -t * (t - 2);

            if (startValue is Vector3)
            {
                setValue(t >= 1 ? endValue : Vector3.Lerp((Vector3)startValue, (Vector3)endValue, eased));
            }
            else
            {
                setValue(t >= 1 ? endValue : Quaternion.Slerp((Quaternion)startValue, (Quaternion)endValue, eased));
            }

            return t >= 1;
        }
    }
}
