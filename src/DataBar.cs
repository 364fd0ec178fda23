using System.Linq;
using UnityEngine;

/// <summary>
/// Controls a data bar which is the bar that is revealed after determining the threat level
/// </summary>
public class DataBar : MonoBehaviour
{
    /// <summary>
    /// When set, the bar mesh is hidden and only the text shows.
    /// </summary>
    private bool showTextOnly;

    /// <summary>
    /// The content holster that holds the text readout in the databar
    /// </summary>
    private GameObject boardHoster;

    /// <summary>
    /// The z axis localscale
    /// </summary>
    private float idealZScale;

    /// <summary>
    /// the minimum height of the databar
    /// </summary>
    private readonly float minHeight = 0.05f;

    /// <summary>
    /// The label showing the text readout
    /// </summary>
    private UILabel label;

    /// <summary>
    /// The renderer of the bar itself
    /// </summary>
    private Renderer cubeRenderer;

    /// <summary>
    /// The remaining time of the grow animation, negative when finished
    /// </summary>
    private float tween = -1;

    /// <summary>
    /// The total duration of the animation
    /// </summary>
    private readonly float totalTime = 3;

    /// <summary>
    /// Set the height of the databar based on the threat level
    /// </summary>
    /// <param name="height">the scaled height because of the threat level</param>
    public void SetHeight(float height)
    {
        // Zero or negative heights give 0, which IsActive reports as inactive; heights between 0
        // and 0.05 are raised, so 0.01 becomes 0.05.
        if (height <= 0)
        {
            idealZScale = 0;
        }
        else
        {
            if (height < minHeight)
            {
                idealZScale = minHeight;
            }
            else
            {
                idealZScale = height;
            }
        }


        // Every call regrows the bar from zero depth over 3 seconds and leaves text-only mode.
        tween = totalTime;
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0);
        showTextOnly = false;
    }


    /// <summary>
    /// Grows the databar towards its ideal height over the animation time
    /// </summary>
    public void Update()
    {
        // Once the growth ends the bar holds its full height; the mesh renderer is still switched
        // on or off below.
        if (tween < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, idealZScale);
        }
        else
        {
            // Target 0.8 with 2 seconds left gives 0.8 * 1/3, about 0.27.
            var idealHeight = (idealZScale)
                              *
                              ((totalTime - tween)
                               /
                               totalTime);
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, idealHeight);

            // The last step may take tween below zero; the next frame then snaps to the full
            // height.
            tween -= Time.deltaTime;
        }
        // The first MeshRenderer found on this object or its children is cached.
        if (cubeRenderer == null)
        {
            cubeRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
        }

        if (showTextOnly)
            cubeRenderer.enabled = false;
        else
            cubeRenderer.enabled = true;
    }

    /// <summary>
    /// Set the text visible.Also it increases and decreases the size of the content holster 
    /// platform around the text depending upon how much text is provdided. Makes it look overall
    /// more suitable
    /// </summary>
    /// <param name="text"> Some sweet text</param>
    public void SetText(string text)
    {
        if (label == null)
        {
            // The first UILabel found, inactive ones included; an object with none throws here.
            label = (UILabel) gameObject.GetComponentsInChildren(typeof (UILabel), true)[0];
        }

        if (boardHoster == null)
        {
            // If several objects are named BoardHolster, the last one found is kept.
            foreach (var g in
                gameObject.GetComponentsInChildren(typeof(Transform), true)
                          .Select(t => ((Transform)t).gameObject)
                          .Where(g => g.name == "BoardHolster"))
            {
                boardHoster = g;
            }
        }

        label.text = text;
        var scaleVec = boardHoster.transform.localScale;
        // The board's x scale follows the label's relative width, so the backing grows with the
        // text.
        scaleVec.x = label.relativeSize.x;
        boardHoster.transform.localScale = scaleVec;
    }

    /// <summary>
    /// shows just text instead of data bar and that blacked out platform
    /// </summary>
    public void ShowOnlyText()
    {
        showTextOnly = true;
    }

    /// <summary>
    /// Is it an active data bar or one not set yet
    /// </summary>
    /// <returns>true if active else false</returns>
    public bool IsActive()
    {
        // True after any SetHeight with a positive height.
        return idealZScale != 0;
    }
}
