// Stand-in for HOTween's Sequence (Holoville.HOTween), which can't be had here: HOTween is not
// served by any package registry. It runs intervals and callbacks one after another.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    /// <summary>
    /// Intervals and callbacks played in the order they were appended.
    /// </summary>
    public class Sequence : ITween
    {
        private class Step
        {
            public float Time;
            public TweenDelegate.TweenCallbackWParms Callback;
            public object[] Parms;
        }

        private readonly List<Step> steps = new List<Step>();
        private float duration;
        private float elapsed;
        private int next;
        private bool playing;

        /// <summary>
        /// Appends a wait of duration seconds; returns the sequence's length.
        /// </summary>
        public float AppendInterval(float duration)
        {
            if (duration > 0)
            {
                this.duration += duration;
            }
            return this.duration;
        }

        /// <summary>
        /// Appends a call of callback, given a TweenEvent holding parms; returns the sequence's
        /// length.
        /// </summary>
        public float AppendCallback(TweenDelegate.TweenCallbackWParms callback, params object[] parms)
        {
            steps.Add(new Step { Time = duration, Callback = callback, Parms = parms ?? new object[0] });
            return duration;
        }

        /// <summary>
        /// Starts the sequence; callbacks with no interval before them run at once.
        /// </summary>
        public void Play()
        {
            if (playing)
            {
                return;
            }
            playing = true;

            if (!((ITween)this).Advance(0))
            {
                HOTween.Add(this);
            }
        }

        bool ITween.Advance(float deltaTime)
        {
            elapsed += deltaTime;

            while (next < steps.Count && steps[next].Time <= elapsed)
            {
                var step = steps[next];
                next++;

                // A callback on a destroyed object is skipped.
                if (step.Callback != null && !HOTween.IsDestroyed(step.Callback.Target))
                {
                    step.Callback(new TweenEvent(step.Parms));
                }
            }

            return next >= steps.Count && elapsed >= duration;
        }
    }
}
