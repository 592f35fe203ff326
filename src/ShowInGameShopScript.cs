/*
 * On Start, finds the scene's InGameShopWindow and shows it whenever this object's tk2dUIItem is
 * clicked.
 */
using UnityEngine;
using AssemblyCSharp;

public class ShowInGameShopScript : MonoBehaviour
{
	public InGameShopWindow Window;

	void Start ()
	{
		Window = FindObjectOfType (typeof(InGameShopWindow)) as InGameShopWindow;
		GetComponent<tk2dUIItem> ().OnClick += () =>
		{								
			Window.Show();
		};
	}

	void Update ()
	{
	
	}
}
