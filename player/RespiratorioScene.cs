// The respiratory system lesson: the rig; the system (its clip breathes) with the lungs, which
// RespiratorioUniqueManager finds by name, and its parts in the order the lesson's steps index
// them; the alveolus's close-up (off until shown), with its zoom clip and the spot the camera goes
// to.
using UnityEngine;

namespace Player
{
	public static class RespiratorioScene
	{
		public const string Name = "Respiratorio";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject system = LessonRig.Selectable("Sistema_Respiratorio", sceneObjects, Vector3.zero, new Vector3(0.6f, 1f, 0.3f));
			LessonRig.Animated(system.gameObject, "Respiracao");
			LessonRig.Selectable("Pulmoes", system.transform, new Vector3(0f, 0.2f, 0.1f), new Vector3(0.5f, 0.5f, 0.2f));
			RespiratorioUniqueManager lesson = LessonRig.Manager<RespiratorioUniqueManager>();
			lesson.objs = LessonRig.Parts(system.transform, "Bronquiolos", "CavidadeNasal", "Epiglote", "Diafragma", "Pleura", "Bronquios", "Faringe",
				"Laringe", "Capilares", "Boca", "Hemacias");
			LessonRig.Sectioned(system.transform, "Pulmoes", "Laringe");
			lesson.alveolo = LessonRig.Selectable("Alveolo", sceneObjects, new Vector3(1.5f, 0f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
			lesson.alveoloZoom = LessonRig.Blank("ZoomAlveolo", lesson.alveolo.transform);
			LessonRig.Animated(lesson.alveoloZoom, "Zoom");
			lesson.alveoloCamPos = LessonRig.Spot("CameraAlveolo", sceneObjects, new Vector3(1.5f, 0f, 1f));
			lesson.alveolo.gameObject.SetActive(false);
		}
	}
}
