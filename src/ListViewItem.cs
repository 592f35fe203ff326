/*
 * Displays one shop entry in a list: SetObject fills the description, price, currency icon, item
 * sprite and a minimum-level marker from an IShopObject. Clicking the attached button marks the
 * item selected and raises OnClick with that object, while Select/Deselect and Equip/UnEquip
 * switch the background sprite and the equipped marker.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

public class ListViewItem : MonoBehaviour
{
    public tk2dTextMesh Description;
    public tk2dTextMesh Price;
    public tk2dSprite MoneySprite;
    public tk2dSprite Sprite;
    public tk2dSprite Background;
    public tk2dUIItem Button;
    public bool IsSelected;
    public tk2dSprite Equipped;
    public tk2dSprite MinimumLevel;
    public tk2dTextMesh minimumLevelText;
    public IShopObject shopObject;
    public string Name;
    public event Action<IShopObject> OnClick;
	// Use this for initialization
	void Start ()
	{
	    if (Button != null)
	    {
	        // Subscribed only when a button is assigned; OnClick carries whichever object
	        // SetObject stored last.
	        Button.OnClick += () =>
	            {
	                IsSelected = true;
	                if (OnClick != null)
	                {
	                    OnClick(shopObject);
	                }
	            };
	    }
	}

    public void SetObject(IShopObject shopObject)
    {
        this.shopObject = shopObject;

        string description = shopObject.Description;
        // Text from the first '(' onward is dropped: "Axe (rare)" is shown as "Axe ", trailing
        // space included.
        int pos = description.IndexOf('(');
        if (pos >= 0)
        {
            description = description.Remove(pos);
        }
        Description.text = description;
        Description.Commit();
        if (MoneySprite != null)
        {
            if (shopObject.IsGems)
            {
                MoneySprite.SetSprite("diamonds-1");
            }
            else
            {
                MoneySprite.SetSprite("coin");
            }
        }
        Sprite.SetSprite(shopObject.Sprite);
        Price.text = shopObject.LocalizedPrice;
        Price.Commit();
        // The marker is shown with the required level only when the hero is below it; this method
        // only turns it on.
        if (HeroInformation.Hero.Level < shopObject.Level)
        {
            MinimumLevel.gameObject.SetActive(true);
            minimumLevelText.text = shopObject.Level.ToString();
            minimumLevelText.Commit();
        }
    }

    public void Equip()
    {
        Equipped.gameObject.SetActive(true);
    }

    public void UnEquip()
    {
        if (Equipped != null)
        {
            Equipped.gameObject.SetActive(false);
        }
    }

    public void Select()
    {
        Background.SetSprite("window-checked");
    }

    public void Deselect()
    {
        Background.SetSprite("window");
    }

	// Update is called once per frame
	void Update () {
	
	}
}
