// The annotation tools on the rig's annotation widgets: the drawing and text buttons, which enter
// and leave the annotation mode, with an exit button in each menu; each menu's size, eraser and
// trash buttons and its colour swatches; the text label that a click on the glass clones; and the
// laser pointer's button and point.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		static readonly Color[] swatches = { Color.red, Color.green, Color.black, Color.blue };

		static void BuildAnnotationTools(GameObject annotate, GameObject text, Transform annotationMenu, Transform textMenu)
		{
			annotate.AddComponent<ButtonCallModeManager>();
			text.AddComponent<ButtonCallModeManager>();
			Tool("AnnotationExit", 120f, 490f, annotationMenu).AddComponent<ButtonCallModeManager>();
			Tool("TextExit", 120f, 410f, textMenu).AddComponent<ButtonCallModeManager>();
			Tools(annotationMenu, "SizeColorPreview", "EraserBtn", "AnnotationColorPicker", "BiggerBtn", "SmallerBtn", 410f, 315f);
			Tools(textMenu, "TextSizeColorPreview", "EraserTxtBtn", "TextColorPicker", "BiggerTxtBtn", "SmallerTxtBtn", 330f, 235f);

			GameObject label = EngineHost.MakePrefab(() =>
			{
				GameObject root = new GameObject("AnnotationLabel");
				// The trash button comes first, so that it claims a press before the label does.
				GameObject trash = new GameObject("TrashLabel");
				trash.transform.parent = root.transform;
				trash.AddComponent<UISprite>();
				trash.AddComponent<BoxCollider>();
				trash.AddComponent<AnnotationTrashBtn>();
				GameObject typed = new GameObject("Label");
				typed.transform.parent = root.transform;
				typed.AddComponent<UILabel>().pivot = UIWidget.Pivot.TopLeft;
				typed.AddComponent<BoxCollider>();
				typed.AddComponent<AnnotationLabel>();
				return root;
			});
			GameObject.Find("KeyboardManager").GetComponent<KeyboardManager>().prefabLabel = label;

			GameObject laser = Node("LaserPointer", uiRoot);
			Tool("LaserPointerBtn", 40f, 240f, laser.transform).AddComponent<LaserPointerBase>();
			Sprite("LaserPointerPoint", UIWidget.Pivot.Center, 512f, 384f, 20f, 20f, laser.transform).AddComponent<LaserPointerPoint>();
		}

		/// <summary>A menu's tools: its preview and eraser (already there), size buttons, trash and swatches.</summary>
		static void Tools(Transform menu, string preview, string eraser, string picker, string bigger, string smaller, float sizeY, float trashY)
		{
			menu.Find(preview).gameObject.AddComponent<ButtonCallAnnotationManager>();
			menu.Find(eraser).gameObject.AddComponent<ButtonCallAnnotationManager>();
			Tool(bigger, 105f, sizeY, menu).AddComponent<ButtonCallAnnotationManager>();
			Tool(smaller, 135f, sizeY, menu).AddComponent<ButtonCallAnnotationManager>();
			Tool("TrashBtn", 120f, trashY, menu).AddComponent<ButtonCallAnnotationManager>();
			Transform colors = menu.Find(picker);
			Vector3 at = uiRoot.InverseTransformPoint(colors.position) + new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			for (int i = 0; i < swatches.Length; i++)
			{
				GameObject swatch = Tool("ColorPicker", at.x - 20f + 40f * (i % 2), at.y + 20f - 40f * (i / 2), colors);
				swatch.GetComponent<UISprite>().color = swatches[i];
				swatch.AddComponent<ButtonCallAnnotationManager>();
			}
		}

		/// <summary>A 30-pixel button at screen pixel (x, y), under parent.</summary>
		static GameObject Tool(string name, float x, float y, Transform parent)
		{
			return Clickable(Sprite(name, UIWidget.Pivot.Center, x, y, 30f, 30f, parent));
		}
	}
}
