// The lymphatic system lesson: the rig, the system with its organs in the order
// LinfaticoUniqueManager indexes them, and a StepSetup for each step (the manager sets each step
// up from them), the system and every organ relevant on every step.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class LinfaticoScene
	{
		public const string Name = "Linfatico";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject system = LessonRig.Selectable("Sistema_Linfatico", sceneObjects, Vector3.zero, new Vector3(0.6f, 1.6f, 0.3f));
			SelectableObject[] organs = LessonRig.Parts(system.transform, "Linfonodos", "VasosLinfaticos", "Baco", "Timo", "Tonsilas");
			LinfaticoUniqueManager lesson = LessonRig.Manager<LinfaticoUniqueManager>();
			lesson.objs = LessonRig.Objects(organs);
			List<GameObject> all = new List<GameObject>(lesson.objs);
			all.Add(system.gameObject);

			// What each step selects, and what it highlights: the spleen and the tonsils on the second.
			SelectableObject[] selects = { system, system, organs[1], organs[0], organs[3] };
			Color[] colors = { Color.clear, Color.clear, Color.blue, Color.green, Color.magenta };
			for (int i = 0; i < selects.Length; i++)
			{
				StepSetup step = LessonRig.Step("Step" + (i + 1), selects[i], all.ToArray());
				if (i > 1) step.highlights.Add(new HighlightColorSetup { selectable = selects[i], color = colors[i] });
				lesson.stepsSetup.Add(step);
			}
			lesson.stepsSetup[1].highlights.Add(new HighlightColorSetup { selectable = organs[2], color = Color.green });
			lesson.stepsSetup[1].highlights.Add(new HighlightColorSetup { selectable = organs[4], color = Color.yellow });
		}
	}
}
