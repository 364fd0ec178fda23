using UnityEngine;
using System;

public class DebugManager : MonoBehaviour {

    public bool isDebugging;
    public Color objectIndicatorColor = Color.white;
    public Color centerIndicatorColor = Color.red;
    public bool giveCollider;
    public string nameFilter;
    public string exclude;
    public GameObject indicatorParticle;

    protected GameObject indicator;
    protected GameObject centerIndicator;

    /// <summary>
    /// Every SelectableObject under SceneObjects, inactive ones included, collected by
    /// MarkForDebugging.
    /// </summary>
    protected SelectableObject[] sceneObjects;
    protected float timer;
    protected bool indActive;
    protected GameObject sceneContent;

    public string debugClass;

    // Use this for initialization
    void Start()
    {
        if (isDebugging)
        {
            
            BasicSetup();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame even when not debugging, so the indicators must exist by then.
        AutoHide();
    }
    /// <summary>
    /// Receives a SelectableObject from any class and then displays the indicators
    /// </summary>
    /// <param name="sel"></param>
    public void ReceiveCountrySelection(SelectableObject sel)
    {
        SetindicatorsPosition(sel.gameObject.transform, sel.GetCenter());
    }
    /// <summary>
    /// Instantiates the GameObject with the correct particle system, per color passed by parameter
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public GameObject CreateIndicator(Color c)
    {
        // Indicators are hidden from the hierarchy so they do not crowd the scene tree.
        GameObject indObj = (GameObject)Instantiate(indicatorParticle, Vector3.zero, transform.rotation);
        indObj.hideFlags = HideFlags.HideInHierarchy;
        indObj.name = "indicator";
        indObj.particleSystem.startColor = c;
        return indObj;
    }

    /// <summary>
    /// Creates the indicator objects and sets the auto hide method that should be called in update
    /// </summary>
    public void BasicSetup()
    {
        // Creates the objects that will serve as indicators
        indicator = CreateIndicator(objectIndicatorColor);
        // SceneObjects has to be in the scene, and the indicators are made before being hidden,
        // which needs them to exist.
        centerIndicator = CreateIndicator(centerIndicatorColor);
        // References the scene's object holder
        sceneContent = GameObject.Find("SceneObjects");
        // Deactivates the indicators
        DeactivateIndicators();
        // Searches the scene for proper components (e.g.: SelectableObject)
        MarkForDebugging();
    }

    public void SetindicatorsPosition(Transform target, Transform targetCenter)
    {
        // A missing target only hides that indicator; timer reset to 0.2 s keeps it visible while
        // hovering goes on.
        try
        {
            indicator.transform.position = new Vector3(target.position.x, target.position.y, target.position.z);
            indicator.SetActive(true);
            indActive = true;
            // Each hover pushes the hide 0.2 s further back.
            timer = .2f;
        }
        catch
        {
            indicator.SetActive(false);
        }
        try
        {
            centerIndicator.transform.position = new Vector3(targetCenter.position.x, targetCenter.position.y, targetCenter.position.z);
            centerIndicator.SetActive(true);
        }
        catch
        {

            centerIndicator.SetActive(false);
        }

    }
    /// <summary>
    /// Activates the indicators both individually and by the signalizer that keeps the timer up
    /// </summary>
    public void ActivateIndicators()
    {
        indicator.SetActive(true);
        centerIndicator.SetActive(true);
        indActive = true;
    }
    /// <summary>
    /// Deactivates the indicators both individually and by the signalizer that keeps the timer up
    /// </summary>
    public void DeactivateIndicators()
    {
        indicator.SetActive(false);
        centerIndicator.SetActive(false);
        indActive = false;
    }
    /// <summary>
    /// Finds all sceneobjects within a name defined holder of objects and identifies what objects
    /// should be selectable depending on whether they have a collider
    /// </summary>
    public void MarkForDebugging()
    {
        sceneObjects = sceneContent.GetComponentsInChildren<SelectableObject>(true);
        foreach (SelectableObject children in sceneObjects)
        {
            // Both split and compare are exact, so names in exclude must not have spaces after the
            // commas.
            Component obs = new Component();
            bool exceot =true;
            string[] exs = exclude.Split(',');
            foreach (string cl in exs)
            {
                if (children.gameObject.name == cl)
                {
                    exceot = false;
                }
            }
            if(exceot)
            {
                // Empty, null or a single space all mean the default DebuggingObject is used.
                if (debugClass == null || debugClass == string.Empty || debugClass == " " )
                {
                    obs = children.gameObject.AddComponent<DebuggingObject>();
                    obs.SendMessage("SetManager", this);
                }
                else
                {
                    // Adds a component by its type name; the type has to accept SetManager.
                    obs = children.gameObject.AddComponent(debugClass);
                    obs.SendMessage("SetManager", this);
                }
            }
            // Colliders are added only where there is none, whatever exclude says; OnMouseOver
            // needs one to fire.
            if (giveCollider && children.gameObject.GetComponent<Collider>()==null)
            {
                if (nameFilter == string.Empty || nameFilter == null || nameFilter == " ")
                {
                    BoxCollider BC = children.gameObject.AddComponent<BoxCollider>();
                    // A fixed half-unit cube, whatever the object's size.
                    BC.size = new Vector3(.5f, .5f, .5f);
                    Debug.Log("Giving " + children.gameObject.name + " a collider");
                }
                else if (children.gameObject.name.Contains(nameFilter))
                {
                    BoxCollider BC = children.gameObject.AddComponent<BoxCollider>();
                    BC.size = new Vector3(.5f, .5f, .5f);
                    Debug.Log("Giving " + children.gameObject.name + " a collider");
                }
            }
        }
    }
    /// <summary>
    /// Method that takes care of disabling the indicators after a while
    /// </summary>
    public void AutoHide()
    {
        // Counts down, then deactivates once; indActive keeps it from being called every frame.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else if (timer <= 0 && indActive)
        {
            DeactivateIndicators();
        }
    }

}
