using UnityEngine;

namespace Example
{
    /// <summary>
    /// Stands in for an enemy's strike animation clip, whose event the engine would fire: once the
    /// Animator has held IsAttack for the clip's length, AttackComplete(1) goes to the enemy.
    /// </summary>
    public class StrikeClip : MonoBehaviour
    {
        public float ClipLength = 0.8f;
        private float held;

        void Update()
        {
            if (!GetComponent<Animator>().GetBool("IsAttack"))
            {
                held = 0;
                return;
            }
            held += Time.deltaTime;
            if (held >= ClipLength)
            {
                held = 0;
                SendMessage("AttackComplete", 1);
            }
        }
    }
}
