// The skeletal system lesson: the rig, the skeleton (its clips move the arm, the elbow, the jaw,
// the shoulder and the knee) with its bones in the order EsqueleticoUniqueManager's steps index
// them, and the spots its steps send the camera to: seven in its list, the shoulder's and the
// knee's found by name.
using UnityEngine;

namespace Player
{
	public static class EsqueleticoScene
	{
		public const string Name = "Esqueletico";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			EsqueleticoUniqueManager lesson = LessonRig.Manager<EsqueleticoUniqueManager>();
			lesson.esqueleto = LessonRig.Selectable("Esqueleto", sceneObjects, Vector3.zero, new Vector3(0.5f, 1.8f, 0.3f));
			LessonRig.Animated(lesson.esqueleto.gameObject, "MusculoBiceps", "Cotovelo", "Mandibula", "Ombro01", "Joelho");
			lesson.objs = LessonRig.Objects(LessonRig.Parts(lesson.esqueleto.transform, "Cranio", "Mandibula", "Coluna", "Costelas", "Clavicula",
				"Radio", "Escapula", "Ulna", "Umero", "Carpo", "Esterno", "Metacarpo", "Sacro", "Falanges", "Pelve", "Hioide", "Femur", "Patela",
				"Tibia", "Fibula", "Coccix", "Tarso", "Metatarso", "Vertebras", "ArticulacaoCotovelo"));
			string[] spots = { "CameraCranio", "CameraCotovelo", "CameraTronco", "CameraPerna", "CameraBraco", "CameraCintura", "CameraCorpo" };
			lesson.cameras = new GameObject[spots.Length];
			for (int i = 0; i < spots.Length; i++)
				lesson.cameras[i] = LessonRig.Spot(spots[i], sceneObjects, new Vector3(0.3f * i - 1f, 0.5f, 1.5f));
			LessonRig.Spot("CameraOmbro", sceneObjects, new Vector3(0.5f, 0.6f, 1f));
			LessonRig.Spot("CameraJoelho", sceneObjects, new Vector3(0.2f, -0.5f, 1f));
		}
	}
}
