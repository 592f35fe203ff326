using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Android application purchase.
	/// </summary>
	public class NewAndroidAppPurchase : IAppPurchase
	{
		/// <summary>
		/// The encoded public key.
		/// </summary>
		public string EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		/// <summary>
		/// The _purchase manager.
		/// </summary>
        private IAppPurchaseManager _purchaseManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyCSharp.NewAndroidAppPurchase"/> class.
		/// </summary>
		/// <param name="manager">Manager.</param>
		public NewAndroidAppPurchase(IAppPurchaseManager manager)
		{
			_purchaseManager = manager;

			// The manager reports results as strings, and these handlers parse them. The manager's
			// events keep a reference to this instance.
			_purchaseManager.OnInitializationComplete += InitializationComplete;
			_purchaseManager.OnPurchaseComplete += PurchaseComplete;
		}

		/// <summary>
		/// The on initialization complete.
		/// </summary>
		public event Action<ItemInformation[]> OnInitializationComplete;

		/// <summary>
		/// The on initialization error.
		/// </summary>
		public event Action<string> OnInitializationError;

		/// <summary>
		/// The on item purchased.
		/// </summary>
		public event Action<PurchaseInformation> OnItemPurchased;

		/// <summary>
		/// The on item purchasing cancel.
		/// </summary>
		public event Action OnItemPurchasingCancel;

		/// <summary>
		/// The on item purchasing error.
		/// </summary>
		public event Action<string> OnItemPurchasingError;

		/// <summary>
		/// The is initialized.
		/// </summary>
        private bool isInitialized = false;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is initialized.
		/// </summary>
		/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
		public bool IsInitialized 
		{
			get
			{
				return isInitialized;
			}
			set
			{
				isInitialized = value;
			}
		}

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
		public ItemInformation[] Items {get;set;}

		/// <summary>
		/// Initializations the complete.
		/// </summary>
		/// <param name="obj">Object.</param>
        private void InitializationComplete(string obj)
        {
			Debug.Log("Unity: InitializationComplete: " + obj);

			// Products are separated by "##", and empty entries are dropped. For example,
			// "a:1:T:D##b:2:U:E##" gives two items, and an empty string gives an empty array.
			string[] prods = obj.Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);

			var count = prods.Length;

			var array = new ItemInformation[count];

			var j = 0;
			foreach (var prod in prods)
			{
				// Each product is read as Id:Price:Title:Description. Fewer than four fields
				// throws. A colon inside a field shifts every later field, and fields after the
				// fourth are ignored.
				var split = prod.Split(new char[] { ':' });

				array[j] = new ItemInformation()
				{
					Id = split[0],
					Price = split[1],
					Title = split[2],
					Description = split[3]
				};

				// The title is cut at its last '(' and the space before it is kept, so "Gold
				// (Pack)" becomes "Gold ". A title with no '(' is left as it is.
				var bracketIndex = array[j].Title.LastIndexOf('(');
				if (bracketIndex >= 0)
				{
					array[j].Title = array[j].Title.Remove(bracketIndex);
				}

				Debug.Log(prod);
				j++;
			}

            // Items and the flag are set before the event is raised, so handlers already see an
            // initialized instance.
            Items = array;

            isInitialized = true;

			if (OnInitializationComplete != null)
			{
				OnInitializationComplete(array);
			}
        }

		/// <summary>
		/// Purchases the complete.
		/// </summary>
		/// <param name="obj">Object.</param>
        private void PurchaseComplete(string obj)
        {
			Debug.Log("Unity: PurchaseComplete: " + obj);

			// The text is read as "ItemId:PurchaseKey", "Error:message", or a bare ItemId.
			var split = obj.Split(new char[] { ':' });

			if (split.Length > 1)
			{
				if (split[0] == "Error" && OnItemPurchasingError != null)
				{
					OnItemPurchasingError(split[1]);
				}
				else
				{
					if(OnItemPurchased != null)
					{
						OnItemPurchased(new PurchaseInformation()
						{
							ItemId = split[0],
							PurchaseKey = split[1]
						});
					}

					// Handlers run before consumption is requested. This needs iab, which only
					// Initialize assigns.
					iab.Call("consumeAsync", split[0]);
				}
			}
			else
			{
				// A bare id has no key, so the purchase is reported with an empty PurchaseKey.
				if(OnItemPurchased != null)
				{
					OnItemPurchased(new PurchaseInformation()
					{
						ItemId = split[0],
						PurchaseKey = string.Empty
					});
				}

				iab.Call("consumeAsync", split[0]);
			}
        }

		/// <summary>
		/// The iab.
		/// </summary>
        private AndroidJavaClass iab;

		/// <summary>
		/// Initialize the specified ids.
		/// </summary>
		/// <param name="ids">Identifiers.</param>
        public void Initialize(string[] ids)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(("com.unity3d.player.UnityPlayer")))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The plugin class is kept in a field after the using blocks end, because Buy
                    // and PurchaseComplete call it later.
                    iab = new AndroidJavaClass("com.pririrex.iab.IabPlugin");
                    iab.Call("queryInventoryAsync", new object[] { true, EncodedPublicKey, ids });
                }
            }
        }

		/// <summary>
		/// Restores the purchases.
		/// </summary>
        public void RestorePurchases()
        {
        }

		/// <summary>
		/// Buy the specified id.
		/// </summary>
		/// <param name="id">Identifier.</param>
        public void Buy(string id)
        {
			// Initialize must run first. Until then iab is null and this call throws.
			iab.Call("requestPurchase", new object[] { id, string.Empty });
        }
	}
}
