using UnityEngine;

public class IntroObject : MonoBehaviour {

    public int Position;

    [ExecuteInEditMode]

    // Use this for initialization
    void Start () {
        // Appends Position to the object's name, so "Slide" at Position 2 becomes "Slide2".
        name = name + this.Position;
    }

    // Update is called once per frame
    void Update () {

    }
}
