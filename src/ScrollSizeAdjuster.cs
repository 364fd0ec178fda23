/*
 * Resizes a vertical list every frame to fit numberOfActiveChildren rows. Row height comes from a
 * reference RectTransform, and the spacing is a fraction of that height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSizeAdjuster : MonoBehaviour {
    public RectTransform baseForSizeOfChildren;

    public int numberOfActiveChildren = 12;

    public float spacingAsPercentageOfChildren = 0.1f;

    private RectTransform myTransform;
    private VerticalLayoutGroup myLayout;

    public void Start()
    {
        myTransform = gameObject.GetComponent<RectTransform>();
        myLayout = gameObject.GetComponent<VerticalLayoutGroup>();
    }

    void Update()
    {
        if (baseForSizeOfChildren == null)
            return;

        myLayout.spacing = baseForSizeOfChildren.rect.height * spacingAsPercentageOfChildren;

        // For example, a reference height of 100 and a fraction of 0.1 give spacing 10, so 12 rows
        // make the list 12 × 110 = 1320 tall.
        myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, numberOfActiveChildren * (baseForSizeOfChildren.rect.height + myLayout.spacing));
    }
}
