// The reproductive system lesson: the rig; both systems together, which the lesson opens on, and
// under them the male and the female system with their organs in the order
// ReprodutorUniqueManager's steps index them; the spot of the overview.
using UnityEngine;

namespace Player
{
	public static class ReprodutorScene
	{
		public const string Name = "Reprodutor";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			ReprodutorUniqueManager lesson = LessonRig.Manager<ReprodutorUniqueManager>();
			SelectableObject both = LessonRig.Selectable("SistemaReprodutor", sceneObjects, Vector3.zero, new Vector3(1.2f, 0.6f, 0.3f));
			lesson.bothOnScene = both.gameObject;
			lesson.maleRoot = LessonRig.Selectable("Masculino", both.transform, new Vector3(-0.6f, 0f, 0f), new Vector3(0.5f, 0.5f, 0.3f)).gameObject;
			lesson.maleObjs = LessonRig.Objects(LessonRig.Parts(lesson.maleRoot.transform, "Testiculos", "Prostata", "Penis", "Escroto", "Bexiga",
				"Uretra", "Epididimo", "CorpoCavernoso", "VesiculasSeminais"));
			LessonRig.Sectioned(lesson.maleRoot.transform, "Escroto", "Bexiga");
			lesson.femaleRoot = LessonRig.Selectable("Feminino", both.transform, new Vector3(0.6f, 0f, 0f), new Vector3(0.5f, 0.5f, 0.3f)).gameObject;
			lesson.femaleObjs = LessonRig.Objects(LessonRig.Parts(lesson.femaleRoot.transform, "Vagina", "Utero", "TubasUterinas", "Ovarios",
				"BexigaFeminina", "Vulva"));
			lesson.cameraPos = new GameObject[] { LessonRig.Spot("CameraGeral", sceneObjects, new Vector3(0f, 0.2f, 1.5f)) };
		}
	}
}
