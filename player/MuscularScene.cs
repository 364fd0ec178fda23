// The muscular system lesson: the rig and the three systems MuscularUniqueManager finds by name:
// the muscles (their clips bend the arm and the wrist) with the contraction's close-up, the
// circulatory system (its heart beats) and the digestive system.
using UnityEngine;

namespace Player
{
	public static class MuscularScene
	{
		public const string Name = "Muscular";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject muscles = LessonRig.Selectable("Sistema_Muscular", sceneObjects, Vector3.zero, new Vector3(0.6f, 1.8f, 0.3f));
			LessonRig.Animated(muscles.gameObject, "MusculoBiceps", "Pulso01");
			LessonRig.Selectable("ContracaoMuscular", muscles.transform, new Vector3(0.4f, 0.6f, 0.2f), new Vector3(0.1f, 0.1f, 0.1f));
			LessonRig.Animated(LessonRig.Selectable("Sistema_Circulatorio", sceneObjects, new Vector3(0f, 0.3f, 0.1f), new Vector3(0.5f, 1.4f, 0.2f)).gameObject, "batimento");
			LessonRig.Animated(LessonRig.Selectable("SistemaDigestorio", sceneObjects, new Vector3(0f, 0f, 0.1f), new Vector3(0.4f, 0.6f, 0.2f)).gameObject, "Digestao");
			LessonRig.Sectioned(sceneObjects, "Sistema_Circulatorio", "SistemaDigestorio");
			LessonRig.Manager<MuscularUniqueManager>();
		}
	}
}
