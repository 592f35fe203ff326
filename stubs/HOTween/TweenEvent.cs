// Stand-in for HOTween's TweenEvent (Holoville.HOTween), which can't be had here: HOTween is not
// served by any package registry.

namespace Holoville.HOTween
{
    /// <summary>
    /// What a callback is given.
    /// </summary>
    public class TweenEvent
    {
        /// <summary>
        /// The parameters the callback was appended with.
        /// </summary>
        public object[] parms;

        internal TweenEvent(object[] parms)
        {
            this.parms = parms;
        }
    }
}
