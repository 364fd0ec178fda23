// The senses lesson: the rig; the sense organs and their parts in the order
// SensorialUniqueManager's steps index them, with the body's skin over them; the cut of the skin
// (its root, its labels and its layers and receptors); the tongue with its two materials, its cut
// and its TongueControl (with the close-up it zooms to); the left ear's parts that EarControl
// shows; the eye's outlines, its animation and the spots the camera goes to.
using UnityEngine;

namespace Player
{
	public static class SensorialScene
	{
		public const string Name = "Sensorial";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SensorialUniqueManager lesson = LessonRig.Manager<SensorialUniqueManager>();
			lesson.objs = LessonRig.Parts(sceneObjects, "Lingua", "Olho", "Nariz", "Pele", "Orelha", "Mao", "Martelo", "Bigorna", "Timpano",
				"Estribo", "Coclea", "CanaisSemicirculares", "Cabeca", "Corpo", "OrelhaDireita");
			LessonRig.Sectioned(sceneObjects, "Olho", "Coclea");
			lesson.skin = LessonRig.Blank("PeleCorpo", sceneObjects);

			GameObject cut = LessonRig.Blank("PeleCorteModelo", sceneObjects);
			cut.transform.position = new Vector3(0f, -1f, 0f);
			lesson.peleCorteGameObjects = new GameObject[] { cut, LessonRig.Blank("RotuloEpiderme", cut.transform),
				LessonRig.Blank("RotuloDerme", cut.transform), LessonRig.Blank("RotuloHipoderme", cut.transform) };
			SelectableObject cutSkin = LessonRig.Selectable("Pele_Corte", cut.transform, cut.transform.position, new Vector3(0.4f, 0.4f, 0.4f));
			SelectableObject[] layers = LessonRig.Parts(cutSkin.transform, "Epiderme", "TerminacoesLivres", "Derme", "CorpusculoMeissner",
				"CorpusculoPacini", "Hipoderme");
			lesson.peleCorteObjs = new SelectableObject[7];
			lesson.peleCorteObjs[0] = cutSkin;
			layers.CopyTo(lesson.peleCorteObjs, 1);

			GameObject tongue = lesson.objs[0].gameObject;
			lesson.tongue = tongue.AddComponent<MeshRenderer>();
			lesson.tongueMaterials = new Material[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
			lesson.linguaCorteGameObjects = new GameObject[] { LessonRig.Blank("LinguaCorte", tongue.transform) };
			lesson.tongueControl = tongue.AddComponent<TongueControl>();
			lesson.tongueControl.mainObjTransform = tongue.transform;
			lesson.tongueControl.detail = LessonRig.Selectable("DetalheLingua", tongue.transform, tongue.transform.position, Vector3.one * 0.1f).gameObject;
			lesson.tongueControl.selectManager = SelectManager.Instance;

			GameObject ear = LessonRig.Blank("OrelhaEsquerda", sceneObjects);
			lesson.earControl = ear.AddComponent<EarControl>();
			lesson.earControl.leftEar = LessonRig.Objects(LessonRig.Parts(ear.transform, "EsqTimpano", "EsqBigorna", "EsqEstribo", "EsqMartelo",
				"EsqCanais", "EsqCoclea"));
			lesson.earControl.middleEarObjects = new SelectableObject[] { LessonRig.Selectable("CadeiaOssicular", ear.transform, Vector3.zero, Vector3.one * 0.1f) };
			lesson.earControl.middleEar = new GameObject[] { LessonRig.Blank("OuvidoMedio", ear.transform) };

			Transform eye = lesson.objs[1].transform;
			lesson.eyeHighlights = new GameObject[6];
			string[] eyeParts = { "Iris", "Retina", "NervoOptico", "Cristalino", "Cornea", "CorpoCiliar" };
			for (int i = 0; i < eyeParts.Length; i++) lesson.eyeHighlights[i] = LessonRig.Outline("Contorno" + eyeParts[i], eye);
			lesson.eyeDetailCamPos = LessonRig.Spot("CameraOlho", sceneObjects, eye.position + new Vector3(0f, 0f, 0.1f));
			lesson.eyeAnimation = LessonRig.Selectable("OlhoAnimacao", sceneObjects, new Vector3(1f, 1f, 0f), new Vector3(0.2f, 0.2f, 0.2f));
			LessonRig.Animated(lesson.eyeAnimation.gameObject, "Imagem");
			lesson.eyeImageFocus = LessonRig.Selectable("OlhoImagemFoco", lesson.eyeAnimation.transform, new Vector3(1.1f, 1f, 0f), Vector3.one * 0.05f);
		}
	}
}
