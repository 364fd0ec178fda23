/*
 * Hides the listed objects when WasClicked runs and shows them again whenever this component is
 * enabled, if enableOnEnable is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeactivateWhenClicked : MonoBehaviour
{
    public List<GameObject> objectList = new List<GameObject>();
    public bool enableOnEnable = true;

    // Use this for initialization
    private void Start()
    {
    }

    private void OnEnable()
    {
        // With the flag off, enabling leaves the objects' state unchanged.
        if (enableOnEnable)
        {
            foreach (var g in objectList)
            {
                g.SetActive(true);
            }
        }
    }

    private void WasClicked()
    {
        foreach (var g in objectList)
        {
            g.SetActive(false);
        }
    }
}
