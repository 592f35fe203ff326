// Stand-in for HOTween's TweenDelegate (Holoville.HOTween), which can't be had here: HOTween is
// not served by any package registry.

namespace Holoville.HOTween
{
    /// <summary>
    /// The delegates tweens call.
    /// </summary>
    public class TweenDelegate
    {
        /// <summary>
        /// A callback given the parameters it was appended with.
        /// </summary>
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
