/*
 * Keeps a state name and hands it to every ObjectBehaviourAtribute in Behaviours; Open and Close
 * run the Start and End states.
 */
using UnityEngine;

public class StepObjectBehavior : MonoBehaviour {

    public ObjectBehaviourAtribute[] Behaviours;
    public string currentState ="Sleep";

    public void Execute()
    {
        
        foreach (ObjectBehaviourAtribute OBA in Behaviours)
        {
            OBA.Execute(currentState);
        }

    }
    public void Execute(string newState)
    {
        currentState = newState;
        foreach (ObjectBehaviourAtribute OBA in Behaviours)
        {
            OBA.Execute(currentState);
        }

    }
    public void DelayedExecute(float delay)
    {
        Invoke("Execute", delay);
    }
    public void DelayedExecute(float delay,string newState)
    {
        currentState = newState;
        Invoke("Execute", delay);
    }
    public void Open()
    {
        currentState = "Start";
        Execute();
    }
    public void Open(float delay)
    {
        Execute("Start");
        // currentState becomes idle at once, so any Execute call before the delay ends also uses
        // idle.
        DelayedExecute(delay, "idle");
        
    }
    public void Close()
    {
        Execute("End");
        // Set after running End, so Sleep is stored without being executed.
        currentState = "Sleep";
        
    }
}
