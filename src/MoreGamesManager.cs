/*
 * A panel listing other games. Start loads the list, fetching JSON from GamesListUrl unless
 * GameItems is already set. It then wires the close and open buttons, which move the panel far
 * offscreen or to a fixed position. GenerateContent creates one prefab per item, stacked downward
 * in the scroll area's content, and CalculateLength then sizes the scroll range from the rendered
 * mesh bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreGames;

public class MoreGamesManager : MonoBehaviour {
    public tk2dUIScrollableArea Scrollable;
    public GameObject ItemPrefab;
    public tk2dUIItem CloseButton;
    public List<GameItem> GameItems;
    public tk2dUIItem OpenButton;
    public string GamesListUrl = "http://203.0.113.10/projects/moregames/android.json";

    // Use this for initialization
    void Start()
    {
        LoadItems();

        CloseButton.OnClick += delegate
        {
            // Hiding moves the panel away instead of deactivating it, so the loaded items stay in
            // place for Show.
            transform.position = new Vector3(10000, 10000, 10000);
        };

        OpenButton.OnClick += delegate
        {
            Show();
        };
    }

    public void Show()
    {
        transform.position = new Vector3(270, 220, -16);
    }

    void LoadItems()
    {
        // A list that is already set skips the download and builds content right away.
        if(GameItems == null)
        StartCoroutine(StartLoad(GamesListUrl));
        else
            GenerateContent();
    }

    void GenerateContent()
    {
        int i = 0;
        foreach(GameItem item in GameItems)
        {
            var go = Instantiate(ItemPrefab) as GameObject;
            go.transform.parent = Scrollable.contentContainer.transform;
            // Items sit 10 units apart downward; for example, i=2 is placed at y=-20.
            go.transform.localPosition = new Vector3(-47, -10 * i, 0);
            var itemMono = go.GetComponent<MoreGamesItem>();
            itemMono.SetContent(item);
            i++;
        }

        CalculateLength();
    }

    System.Collections.IEnumerator StartLoad(string uri)
    {
        var www = new WWW(uri);

        float elapsedTime = 0.0F;

        while (!www.isDone)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= 10f)
                break;
            
            yield return null;
        }

        // On timeout or error, GameItems stays null and no content is built.
        if (www.isDone == false || string.IsNullOrEmpty(www.error) == false)
        {
            Debug.LogError("More games Load Failed");
            yield break;
        }

        GameItems = GameItem.ParseItems(www.text);
        GenerateContent();

    }

    void CalculateLength()
    {
        var bounds = Helper.GetRendererBoundsInChildren(Scrollable.contentContainer.transform, Scrollable.contentContainer.transform);
        // Uses the size along the scroll axis; any axis other than XAxis uses the height.
        float length = Scrollable.scrollAxes == tk2dUIScrollableArea.Axes.XAxis ? bounds.size.x : bounds.size.y;
        // Adds a 2% margin, so a content size of 50 gives 51.
        Scrollable.ContentLength = length * 1.02f;
    }
}
