// Stand-in for the Android Java class com.unity3d.player.UnityPlayer, which can't be had here:
// there is no Android runtime. AndroidJavaClass reads its static field by reflection.

namespace com.unity3d.player
{
    /// <summary>
    /// The Unity player's Java side.
    /// </summary>
    public class UnityPlayer
    {
        /// <summary>
        /// The running activity (a plain placeholder object).
        /// </summary>
        public static object currentActivity = new object();
    }
}
