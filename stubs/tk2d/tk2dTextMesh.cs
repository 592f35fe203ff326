// Stand-in for 2D Toolkit's tk2dTextMesh, which can't be had here: 2D Toolkit is a paid Unity
// add-on. It keeps the text and which text is shown; it draws nothing.
using UnityEngine;

/// <summary>
/// A text label. Changes to <see cref="text"/> show once <see cref="Commit"/> is called.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
    /// <summary>
    /// The text to show at the next <see cref="Commit"/>.
    /// </summary>
    public string text = string.Empty;

    private bool committed;

    /// <summary>
    /// The text shown on screen now.
    /// </summary>
    public string CommittedText { get; private set; }

    /// <summary>
    /// Shows the current <see cref="text"/>.
    /// </summary>
    public void Commit()
    {
        CommittedText = text;
        committed = true;
    }

    /// <summary>
    /// The label first shows the text it was built with.
    /// </summary>
    protected virtual void Start()
    {
        if (!committed)
        {
            Commit();
        }
    }
}
