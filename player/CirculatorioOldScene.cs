// The earlier circulatory lesson (CirculatorioUniqueManagerOld; its own scene, not in the menu):
// the rig; the system (its heart beats) with the heart, the vessels, valves and chambers in the
// order the lesson's steps index them, the lungs and the blood cell that some steps show, the
// body meshes that one hides; the heartbeat marker with its face in each language; the alveolus's
// and the vessels' close-ups (off until shown) with the spots the camera goes to.
using UnityEngine;

namespace Player
{
	public static class CirculatorioOldScene
	{
		public const string Name = "CirculatorioOld";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			CirculatorioUniqueManagerOld lesson = LessonRig.Manager<CirculatorioUniqueManagerOld>();
			SelectableObject system = LessonRig.Selectable("Sistema_Circulatorio", sceneObjects, Vector3.zero, new Vector3(0.8f, 1.6f, 0.3f));
			lesson.system = system.gameObject;
			lesson.animRoot = LessonRig.Animated(system.gameObject, "Batimento");
			lesson.highlightables = LessonRig.Objects(LessonRig.Parts(system.transform, "Coracao", "VeiasCavas", "Aorta", "ArteriasPulmonares",
				"VeiasPulmonares", "ValvaTricuspide", "ValvaMitral", "ValvaPulmonar", "ValvaAortica", "AtrioEsquerdo", "VentriculoEsquerdo",
				"LadoDireito", "Septo"));
			LessonRig.Sectioned(system.transform, "Coracao");
			lesson.pulmoes = LessonRig.Blank("Pulmoes", system.transform);
			lesson.globCube = LessonRig.Blank("Hemacia", system.transform);
			lesson.Meshes = new GameObject[] { LessonRig.Blank("CorpoHumano", sceneObjects), LessonRig.Blank("Esqueleto", sceneObjects) };

			SelectableObject marker = LessonRig.Selectable("MarcadorBatimento", sceneObjects, new Vector3(0.6f, 0.6f, 0f), new Vector3(0.2f, 0.2f, 0.05f));
			lesson.heartbeatMarkerFace = LessonRig.Blank("MarcadorFace", marker.transform);
			lesson.heartbeatMarkerFace.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			lesson.englishTexture = new Texture2D(1, 1);
			lesson.ptTexture = new Texture2D(1, 1);
			lesson.esTexture = new Texture2D(1, 1);

			lesson.alveolo = LessonRig.Selectable("Alveolo", sceneObjects, new Vector3(1.5f, 0f, 0f), new Vector3(0.3f, 0.3f, 0.3f)).gameObject;
			lesson.alveoloAnim = LessonRig.Blank("ZoomAlveolo", lesson.alveolo.transform);
			LessonRig.Animated(lesson.alveoloAnim, "Zoom");
			lesson.alveoloCamPos = LessonRig.Spot("CameraAlveolo", sceneObjects, new Vector3(1.5f, 0f, 1f));
			lesson.alveolo.SetActive(false);
			lesson.vessels = LessonRig.Selectable("ZoomVessels", sceneObjects, new Vector3(-1.5f, 0f, 0f), new Vector3(0.3f, 0.3f, 0.3f)).gameObject;
			LessonRig.Animated(lesson.vessels, "Zoom");
			lesson.vesselsCamPos = LessonRig.Spot("CameraVasos", sceneObjects, new Vector3(-1.5f, 0f, 1f));
			lesson.vessels.SetActive(false);
		}
	}
}
