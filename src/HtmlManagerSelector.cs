/*
 * At start, activates either the full or the limited main HTML creator depending on whether
 * SecurityHelper reports validation with a key, deactivates the other and gives the chosen one to
 * the button manager.
 */
using UnityEngine;

public class HtmlManagerSelector : MonoBehaviour
{

    public UIMainHtmlCreator fullCreator;
    public UIMainDemoHtmlCreator limitedCreator;
    public ButtonCallMainHtmlManager buttonManager;
    // Use this for initialization
    void Start()
    {
        if (SecurityHelper.WasValidatedWithKey())
        {
            fullCreator.gameObject.SetActive(true);
            limitedCreator.gameObject.SetActive(false);
            buttonManager.manager = fullCreator;
        }
        else
        {
            fullCreator.gameObject.SetActive(false);
            limitedCreator.gameObject.SetActive(true);
            buttonManager.manager = limitedCreator;
        }

        Debug.Log(SecurityHelper.WasValidatedWithKey());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
