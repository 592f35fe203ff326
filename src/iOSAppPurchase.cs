/*
 * Bridges in-app purchases to native iOS functions. Initialize, Buy and RestorePurchases call the
 * native exports, while the manager passed to the constructor delivers native replies as strings.
 * Those replies are parsed into item and purchase records and raised as events. Items and
 * IsInitialized are set once the initialization reply arrives.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using UnityEngine;

using Object = System.Object;

public class iOSAppPurchase : IAppPurchase
{
	private IAppPurchaseManager _purchaseManager;

	private bool isInitialized;

	public iOSAppPurchase(IAppPurchaseManager manager)
	{
		_purchaseManager = manager;
		// Native replies reach this class only through these two manager events.
		_purchaseManager.OnInitializationComplete += InitializationComplete;
		_purchaseManager.OnPurchaseComplete += PurchaseComplete;
	}

	public event Action<ItemInformation[]> OnInitializationComplete;

	public event Action<string> OnInitializationError;

	public event Action<PurchaseInformation> OnItemPurchased;

	public event Action OnItemPurchasingCancel;

	public event Action<string> OnItemPurchasingError;

	public ItemInformation[] Items { get; set; }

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

	private void InitializationComplete(String obj)
	{
		// Reply format: items are separated by ## and each holds ':'-separated Id, Price, Title
		// and Description, so a:1:T:D##b:2:U:E yields two items.
		var items = obj.Split(new[] { "##" }, StringSplitOptions.RemoveEmptyEntries);
		var count = items.Length;
		var infos = new ItemInformation[count];
		var i = 0;
		foreach (string item in items)
		{
			var values = item.Split(new[] { ':' });
			infos[i] = new ItemInformation()
						  {
							  Id = values[0],
							  Price = values[1],
							  Title = values[2],
							  Description = values[3]
						  };
			Debug.Log(item);
			i++;
		}

		Items = infos;
		isInitialized = true;

		if (OnInitializationComplete != null)
		{
			OnInitializationComplete(infos);
		}
	}

	private void PurchaseComplete(String obj)
	{
		// A reply of Error:msg raises the error event, id:key raises a purchase with that key, and
		// a bare id raises a purchase with an empty key.
		var items = obj.Split(new[] { ':' });
		if (items.Length > 1)
		{
			if (items[0] == "Error" && OnItemPurchasingError != null)
			{
				OnItemPurchasingError(items[1]);
			}
			else if (OnItemPurchased != null)
			{
				OnItemPurchased(new PurchaseInformation()
									{
										ItemId = items[0],
										PurchaseKey = items[1]
									});
			}
		}
		else if (OnItemPurchased != null)
		{
			OnItemPurchased(new PurchaseInformation()
								{
									ItemId = items[0],
									PurchaseKey = string.Empty
								});
		}
	}

	public void Initialize(string[] ids)
	{
		// Joins the ids with ':' by appending one after each id and then removing the last, so [a,
		// b] becomes a:b.
		var sb = new StringBuilder();
		foreach (string id in ids)
		{
			sb.AppendFormat("{0}:", id);
		}

		sb.Remove(sb.Length - 1, 1);

		var message = sb.ToString();

		_Init(message);
	}

	public void RestorePurchases()
	{
		_Restore();
	}

	public void Buy(string id)
	{
		_Buy(id);
	}

	/// <summary>
	/// __Internal binds to functions linked into the iOS app itself.
	/// </summary>
	[DllImport("__Internal")]
	public static extern void _Init(string message);

	[DllImport("__Internal")]
	public static extern void _Restore();

	[DllImport("__Internal")]
	public static extern void _Buy(string message);
}
