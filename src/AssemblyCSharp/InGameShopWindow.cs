/*
 * Shop dialog that hides itself unless an initialized purchase manager exists. It pauses the game
 * once opening completes, and on close or OK restores the time scale captured at Start.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class InGameShopWindow : DialogWindow
    {
        private float timeScale;

        // Use this for initialization
        void Start()
        {
            if (IAPManager.PurchaseManager == null || !IAPManager.PurchaseManager.IsInitialized)
            {
                gameObject.SetActive(false);
                return;
            }

            this.OnOpenComplete += () =>
            {
                Time.timeScale = 0;
            };

            this.OnClose += () =>
            {
                Time.timeScale = timeScale;
            };

            this.OnOk += () =>
            {
                Time.timeScale = timeScale;
            };

            // Handlers read this field when they fire, so they restore the scale from Start time,
            // not from when the window opened.
            timeScale = Time.timeScale; 
            base.Start();
        }
    }
}
