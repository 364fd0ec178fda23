/*
 * Switches every object in objs on or off together; with startOff set, they are all turned off in
 * Start.
 */
using UnityEngine;

public class SwitchState : MonoBehaviour {

    public bool startOff;
    public GameObject[] objs;
    void Start()
    {
        if (startOff)
        {
            TurnOff();
        }
    }

    public void TurnOn()
    {
        foreach (GameObject g in objs)
        {
            g.SetActive(true);
        }
    }
    public void TurnOff()
    {
        foreach (GameObject g in objs)
        {
            g.SetActive(false);
        }
    }

    public void Toggle()
    {
        foreach (GameObject g in objs)
        {
            // Each object flips on its own activeSelf, so mixed states stay mixed, inverted.
            g.SetActive(!g.activeSelf);
        }
    }

}
