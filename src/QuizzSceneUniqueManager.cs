/*
 * Lesson manager for the quiz scene; it holds a QuizzManager reference and overrides step
 * selection, checking for the "indexTut" step.
 */
using UnityEngine;

public class QuizzSceneUniqueManager : UniqueLessonManager
{
    public ZenveRa.QuizzManager quizzManager;

    public override void StepWasSelected(string stepID)
    {
        if (stepID == "indexTut")
        {
        }
    }
}
