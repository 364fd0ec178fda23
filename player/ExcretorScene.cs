// The excretory system lesson: the rig, the system with its organs in the order
// ExcretorUniqueManager's steps index them, the nephron's close-up (off until a step shows it,
// its model's renderer off until then too), and the two spots its steps send the camera to.
using UnityEngine;

namespace Player
{
	public static class ExcretorScene
	{
		public const string Name = "Excretor";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			ExcretorUniqueManager lesson = LessonRig.Manager<ExcretorUniqueManager>();
			lesson.sistemaExcretor = LessonRig.Selectable("Sistema_Excretor", sceneObjects, Vector3.zero, new Vector3(0.5f, 1f, 0.3f));
			lesson.highlights = LessonRig.Parts(lesson.sistemaExcretor.transform, "Rins", "Bexiga", "Ureteres", "VasosRenais", "Uretra");
			LessonRig.Sectioned(lesson.sistemaExcretor.transform, "Rins");
			lesson.camPos = LessonRig.Spot("CameraSistema", sceneObjects, new Vector3(0f, 0.2f, 1.5f));
			lesson.secondaryCamPos = LessonRig.Spot("CameraRim", sceneObjects, new Vector3(0.3f, 0.3f, 0.6f));
			lesson.zoomNefron = LessonRig.Selectable("ZoomNefron", sceneObjects, new Vector3(1f, 0.5f, 0f), new Vector3(0.3f, 0.3f, 0.3f)).gameObject;
			LessonRig.Blank("Nefron", lesson.zoomNefron.transform).AddComponent<MeshRenderer>().enabled = false;
			lesson.zoomNefron.SetActive(false);
		}
	}
}
