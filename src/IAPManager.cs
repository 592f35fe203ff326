/*
 * Sets up in-app purchasing once per run. The first IAPManager to start survives scene loads,
 * creates the shared purchase wrapper, registers the product ids, and credits the shared hero's
 * money or gems when a purchase event names a known product. String messages delivered to
 * InitComplete and PurchaseComplete are forwarded to an AppPurchaseManager, which republishes them
 * as events for the wrapper. PlayerPrefs is flushed whenever the application pauses or quits.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Static and set by the first instance's Start; other code treats null here as purchasing
    /// being unavailable.
    /// </summary>
    public static IAppPurchase PurchaseManager;
    private static IAppPurchaseManager _manager;
    public bool IsInitialized;

	// Use this for initialization
	void Start () {

        // A second copy finds the static already set and removes itself, so handlers are
        // registered only once. Destroy(this) removes only this component, not its GameObject.
        if(PurchaseManager != null)
        {
            Destroy(this);
            
            Debug.Log("Copy destroy");

            return; 
        }

        // Passing the component keeps its GameObject across scene loads.
        DontDestroyOnLoad(this);

        _manager = new AppPurchaseManager();

        PurchaseManager = new NewAndroidAppPurchase(_manager);

	    // The revive id is registered but has no case in the purchase handler below.
	    PurchaseManager.Initialize(new[]
	    {
	        "com.pririrex.warrior.coins0", "com.pririrex.warrior.gems00",
            "com.pririrex.warrior.coins1", "com.pririrex.warrior.gems1",
            "com.pririrex.warrior.coins2", "com.pririrex.warrior.gems2",
            "com.pririrex.warrior.coins3", "com.pririrex.warrior.gems3",
            "com.pririrex.warrior.coins4", "com.pririrex.warrior.gems4",
            "com.pririrex.warrior.coins5", "com.pririrex.warrior.gems5",
            "com.pririrex.warrior.coins6", "com.pririrex.warrior.gems6",
            "com.pririrex.warrior.gcpack", "com.pririrex.warrior.revive"
        });

        // Each branch tests one id; the ids differ, so at most one branch runs, and gcpack adds to
        // both currencies. Credits go to the in-memory hero only and reach PlayerPrefs when
        // HeroInformation.SaveInformation runs.
        PurchaseManager.OnItemPurchased += obj =>
        {
            Debug.Log("Purchased: " + obj.ItemId);
            
            if(obj.ItemId == "com.pririrex.warrior.coins0")
            {
                HeroInformation.Hero.Money += 3000;
            }
            
            if(obj.ItemId == "com.pririrex.warrior.coins1")
            {
                HeroInformation.Hero.Money += 10000;
            }

            if(obj.ItemId == "com.pririrex.warrior.coins2")
            {
                HeroInformation.Hero.Money += 18000;
            }

            if(obj.ItemId == "com.pririrex.warrior.coins3")
            {
                HeroInformation.Hero.Money += 39000;
            }

            if(obj.ItemId == "com.pririrex.warrior.coins4")
            {
                HeroInformation.Hero.Money += 95000;
            }
            if(obj.ItemId == "com.pririrex.warrior.coins5")
            {
                HeroInformation.Hero.Money += 220000;
            }

            if(obj.ItemId == "com.pririrex.warrior.coins6")
            {
                HeroInformation.Hero.Money += 500000;
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gems00")
            {
                HeroInformation.Hero.Gems += 100; 
            }

            if(obj.ItemId == "com.pririrex.warrior.gems1")
            {
                HeroInformation.Hero.Gems += 330; 
            }

            if(obj.ItemId == "com.pririrex.warrior.gems2")
            {
                HeroInformation.Hero.Gems += 575; 
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gems3")
            {
                HeroInformation.Hero.Gems += 1200; 
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gems4")
            {
                HeroInformation.Hero.Gems += 2875; 
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gems5")
            {
                HeroInformation.Hero.Gems += 6500; 
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gems6")
            {
                HeroInformation.Hero.Gems += 15000; 
            }
            
            if(obj.ItemId == "com.pririrex.warrior.gcpack")
            {
                HeroInformation.Hero.Money += 10000000;
                HeroInformation.Hero.Gems += 1000000; 
            }
        }; 

        PurchaseManager.OnItemPurchasingError += (obj) =>
        {
            Debug.Log("Unity Purchase error: " + obj);
            // The error text is also shown to the player in the status bar for 5 seconds.
            StatusBar.SharedBar.ShowBar(BarStatus.Error, obj, 5f);
        }; 
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnApplicationQuit()
    {
        // Flushes the keys already set; hero values not yet passed through SaveInformation are not
        // included.
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        PlayerPrefs.Save();
    }

    void OnGUI()
    {
        
    }

    /// <summary>
    /// Sets this component's IsInitialized, which is separate from the
    /// PurchaseManager.IsInitialized that shop views check. Uses the static _manager created by the
    /// surviving instance.
    /// </summary>
    void InitComplete(string message)
    {
        _manager.InitializationComplete(message);
        Debug.Log(message);
        IsInitialized = true;
    }

    void PurchaseComplete(string message)
    {
        _manager.PurchaseComplete(message);
        Debug.Log(message);
    }
}

public class ItemInformation
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Price { get; set; }
}

public class PurchaseInformation
{
    public string ItemId { get; set; }
    public string PurchaseKey { get; set; }
}

/// <summary>
/// Event relay between the string callbacks above and the purchase wrapper. Its IsInitialized flag
/// is only stored; nothing in this class sets it.
/// </summary>
public class AppPurchaseManager : IAppPurchaseManager
{
    private bool _isInitialized = false;

    public event Action<string> OnPurchaseComplete;

    public event Action<string> OnInitializationComplete; 

    public void PurchaseComplete(string message)
    {
        // Raising an event with no subscribers would throw on the null delegate, hence the check.
        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(message);
        }
    }

    public void InitializationComplete(string message)
    {
        if (OnInitializationComplete != null)
        {
            OnInitializationComplete(message); 
        }
    }

    public bool IsInitialized
    {
        get
        {
            return _isInitialized;
        }

        set
        {
            _isInitialized = value; 
        }
    }
}

/// <summary>
/// Purchase backend with no store behind it. Initialize ignores the ids, lists one fixed item and
/// raises completion synchronously. Buy and RestorePurchases do nothing, so OnItemPurchased never
/// fires.
/// </summary>
public class TestAppPurchase : IAppPurchase
{
    public event Action<ItemInformation[]> OnInitializationComplete;
    public event Action<string> OnInitializationError;
    public event Action<PurchaseInformation> OnItemPurchased; 
    public event Action OnItemPurchasingCancel;
    public event Action<string> OnItemPurchasingError;
    
    public bool IsInitialized
    {
        get;
        set;
    }

    public void Initialize(string[] ids)
    {
        Items = new[]
        {
            new ItemInformation{ Price = "33 руб", Description = "Даёт игроку 100 монет", Title = "Даёт игроку 100 монет", Id = "com.pririrex.warrior.coins0"}
        };
        IsInitialized = true;

        if(OnInitializationComplete != null)
        {
            OnInitializationComplete(this.Items); 
        }
    }

    public void RestorePurchases()
    {
    }

    public void Buy(string id)
    {
    }

    public ItemInformation[] Items { get; set; }
}
