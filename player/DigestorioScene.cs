// The digestive system lesson: the rig, the system with its organs in the order the lesson's steps
// index them (the food bolus among them, whose clips carry it along the tube), the teeth and the
// spot that shows the organs from the back, and DigestorioUniqueManager.
using UnityEngine;

namespace Player
{
	public static class DigestorioScene
	{
		public const string Name = "Digestorio";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject system = LessonRig.Selectable("SistemaDigestorio", sceneObjects, Vector3.zero, new Vector3(0.6f, 1.4f, 0.3f));
			DigestorioUniqueManager lesson = LessonRig.Manager<DigestorioUniqueManager>();
			lesson.objs = LessonRig.Parts(system.transform, "IntestinoDelgado", "Faringe", "Esofago", "Boca", "Estomago", "IntestinoGrosso", "Figado",
				"Pancreas", "Lingua", "VesiculaBiliar", "GlandulasSalivares", "Palato", "BoloAlimentar", "Duodeno", "CanalColedoco");
			LessonRig.Sectioned(system.transform, "Estomago", "IntestinoGrosso", "Boca", "Lingua", "Faringe", "Esofago", "GlandulasSalivares");
			LessonRig.Animated(lesson.objs[12].gameObject, "AlimentoBoca", "Mastigacao", "Esofago", "Esofago2", "Estomago", "FigadoPancreas", "IntestinoDelgado", "IntestinoGrosso");
			lesson.teeth = LessonRig.Blank("Dentes", lesson.objs[3].transform);
			lesson.focusBack = LessonRig.Selectable("VistaPosterior", sceneObjects, new Vector3(0f, 0f, -1f), Vector3.one * 0.1f);
		}
	}
}
