/*
 * Shows one listed game. SetContent writes the header and description into text meshes and starts
 * a coroutine to fetch the image. It also makes the button open the item's download link.
 * DownloadImage waits up to about ten seconds, then builds a one-sprite collection from the
 * downloaded texture and shows it.
 */
using UnityEngine;

public class MoreGamesItem : MonoBehaviour {
    public tk2dUIItem DownloadButton;
    public tk2dSprite Sprite;
    public tk2dTextMesh Header;
    public tk2dTextMesh Description;
    
    MoreGames.GameItem GameItem;

	// Use this for initialization
	void Start () {
	
	}

    public void SetContent(MoreGames.GameItem item)
    {
        GameItem = item;
        Header.text = item.Header;
        Header.Commit();

        Description.text = item.Description;
        Description.Commit();

        StartCoroutine(DownloadImage(item.ImageUrl));

        // The delegate captures item, so each click opens this item's download link.
        this.DownloadButton.OnClick += delegate
        {
            Application.OpenURL(item.DownloadUrl);
        };
    }

    System.Collections.IEnumerator DownloadImage(string uri)
    {
        var www = new WWW(uri);

        float elapsedTime = 0.0F;

        // Frame times are summed. After ten seconds the loop ends with isDone still false, and the
        // check below treats that as a failure.
        while (!www.isDone)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= 10f)
                break;

            yield return null;
        }

        if (www.isDone == false || string.IsNullOrEmpty(www.error) == false)
        {
            Debug.LogError("More games Load Failed");
            yield break;
        }

        // The 256x256 size is only a starting value. LoadImageIntoTexture replaces it with the
        // image's own size.
        var texTmp = new Texture2D(256, 256);
        www.LoadImageIntoTexture(texTmp);

        // A MiddleCenter anchor centers the sprite. The generated collection holds a single
        // sprite, so index 0 is used.
        var anchorPos = tk2dSpriteGeomGen.GetAnchorOffset(tk2dBaseSprite.Anchor.MiddleCenter, texTmp.width, texTmp.height);
        var collection = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texTmp, new tk2dSpriteCollectionSize(), new Rect(0, 0, texTmp.width, texTmp.height), anchorPos);


        Sprite.SetSprite(collection ,0);

    }

}
