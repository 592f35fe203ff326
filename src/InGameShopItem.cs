/*
 * Shows one store product's price and title and buys it on click, keyed by the Id set on the
 * component. Without an initialized purchase manager, the labels stay untouched and the button
 * does nothing.
 */
using UnityEngine;
using System.Linq;

public class InGameShopItem : MonoBehaviour {

    public tk2dTextMesh Price;
    public tk2dTextMesh Title;
    public tk2dUIItem BuyButton;
    public string Id;
	// Use this for initialization
	void Start () {
	    if(IAPManager.PurchaseManager == null || !IAPManager.PurchaseManager.IsInitialized)
        {
            return; 
        }

        var item = IAPManager.PurchaseManager.Items.FirstOrDefault(f => f.Id == Id);

        this.Price.text = item.Price; 
        // tk2d text meshes display new text only after Commit rebuilds them.
        this.Price.Commit();
        this.Title.text = item.Title;
        this.Title.Commit();

        this.BuyButton.OnClick += () => { IAPManager.PurchaseManager.Buy(Id); }; 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
