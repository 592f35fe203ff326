/*
 * Plays an intro slideshow. Each click advances Current and slides in from the left the
 * IntroObject whose Position equals it, while the previous one leaves to the right. When no object
 * matches the next number, the "MapLevel" scene loads.
 */
using UnityEngine;
using System.Linq;
using Holoville.HOTween; 

public class IntroController : MonoBehaviour {

    public IntroObject[] Objects;
    public tk2dUIItem Clicker; 
    public int Current = -1;

    private IntroObject prev;
    private IntroObject current;

	// Use this for initialization
	void Start () {
        Clicker.OnClick += () => { ShowNext(); };
        ShowNext();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void ShowNext()
    {
        this.Current++;

        // Positions must run 0, 1, 2, … without gaps, because the first missing number ends the
        // intro; objects at 0, 1 and 3 never show 3.
        IntroObject obj = Objects.FirstOrDefault(o => o.Position == Current);

        if(obj == null)
        {
            Application.LoadLevel("MapLevel");
            return; 
        }

        prev = current;
        current = obj;

        if(prev != null)
        {
            HOTween.To(prev.transform, 1f, "position", new Vector3(2000f, 250, 0));
        }

        // Tweens last 1 second at a fixed y of 250, and a click mid-tween starts the next slide at
        // once.
        current.transform.position = new Vector3(-2000, 250, 0); 
        HOTween.To(current.transform, 1f, "position", new Vector3(0, 250, 0));
    }
}
