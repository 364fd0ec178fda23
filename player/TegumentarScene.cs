// The integumentary system lesson: the rig; the whole skin on the body; the skin's close-up (off
// until a step shows it), whose PeleDetalheControl zooms into it once the camera stops, with the
// outlines of its layers and annexes and the centre of the sweat gland that a step looks at.
using UnityEngine;

namespace Player
{
	public static class TegumentarScene
	{
		public const string Name = "Tegumentar";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			TegumentarUniqueManager lesson = LessonRig.Manager<TegumentarUniqueManager>();
			GameObject body = LessonRig.Blank("Corpo", sceneObjects);
			lesson.pele = LessonRig.Selectable("Pele", body.transform, Vector3.zero, new Vector3(0.6f, 1.8f, 0.3f));
			lesson.detailPele = LessonRig.Selectable("PeleDetalhe", sceneObjects, new Vector3(1f, 0f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
			string[] outlines = { "Epiderme", "Derme", "Hipoderme", "Sudoripara", "Sebaceas", "Pelos" };
			lesson.highlightsPele = new GameObject[outlines.Length];
			for (int i = 0; i < outlines.Length; i++) lesson.highlightsPele[i] = LessonRig.Outline(outlines[i], lesson.detailPele.transform);
			LessonRig.Selectable("SudoriparaCenter", lesson.detailPele.transform, new Vector3(1f, -0.1f, 0.1f), Vector3.one * 0.05f);

			LessonRig.Animated(lesson.detailPele.gameObject, "Zoom");
			PeleDetalheControl zoom = lesson.detailPele.gameObject.AddComponent<PeleDetalheControl>();
			zoom.detail = LessonRig.Selectable("PeleZoom", lesson.detailPele.transform, new Vector3(1f, 0.1f, 0.1f), Vector3.one * 0.1f).gameObject;
			zoom.body = body;
			zoom.selectManager = SelectManager.Instance;
			zoom.cm = Camera.main.GetComponent<CameraHover>();
			lesson.detailPele.gameObject.SetActive(false);
		}
	}
}
