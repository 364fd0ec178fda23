/*
 * Hides a scrollbar's CanvasGroup and makes it non-interactive whenever the scrollable content
 * fits inside its holder. Once the content is taller, it restores the starting alpha. Missing
 * references disable the component in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUnusedScrollbar : MonoBehaviour {
    public RectTransform contentHolder;
    public RectTransform scrollableContent;
    public CanvasGroup sliderGroup;

    private float initialAlpha = 1;

    void Start()
    {
        if(contentHolder == null || scrollableContent == null || sliderGroup == null)
        {
            Debug.LogError("HideUnusedScrollbar not properly setup");
            enabled = false;
            return;
        }

        initialAlpha = sliderGroup.alpha;
    }

    void Update()
    {
        // Equal heights count as fitting, so the bar stays hidden.
        if (scrollableContent.rect.height > contentHolder.rect.height)
        {
            sliderGroup.interactable = true;
            sliderGroup.alpha = initialAlpha;
        }
        else
        {
            sliderGroup.interactable = false;
            sliderGroup.alpha = 0;
        }
    }
}
