// Scene 0, the key-activation screen: SecurityHtmlCheck with SecurityHelper beside it, the UI camera,
// root and render area it uses, its pages, and the web domain lock.
using UnityEngine;

namespace Player
{
	public static class ActivationScene
	{
		public const string Name = "Activation";

		public static void Build()
		{
			GameObject root = new GameObject("Main UI Root (2D)");
			// Root and camera share the "2D GUI" layer, and the mask 1 << layer makes the camera
			// render only that layer; if the layer is undefined NameToLayer gives -1, and C# masks
			// the shift count, so the mask becomes layer 31.
			root.layer = LayerMask.NameToLayer("2D GUI");
			Camera uiCamera = new GameObject("MainUICamera").AddComponent<Camera>();
			uiCamera.transform.parent = root.transform;
			uiCamera.orthographic = true;
			uiCamera.cullingMask = 1 << LayerMask.NameToLayer("2D GUI");
			GameObject area = new GameObject("HtmlRenderArea");
			area.transform.parent = root.transform;
			// The camera sits at the root's origin facing +z, so z = 1 puts the render area one
			// unit in front of it.
			area.transform.position = new Vector3(0f, 0f, 1f);

			GameObject go = new GameObject("SecurityHtmlCheck");
			SecurityHtmlCheck check = go.AddComponent<SecurityHtmlCheck>();
			go.AddComponent<SecurityHelper>();
			check.rendererArea = area;
			check.uiCamera = uiCamera;
			check.mainUIRoot = root;
			// Each page field gets a one-element array: one slot per language, English only.
			check.askingProductKey = Page("askingProductKey");
			check.waitingForServer = Page("waitingForServer");
			check.activationSuccessful = Page("activationSuccessful");
			check.activationOverride = Page("activationOverride");
			check.activationFailed1 = Page("activationFailed1");
			check.activationFailed2 = Page("activationFailed2");
			check.activationFailed3 = Page("activationFailed3");
			check.activationFailed4 = Page("activationFailed4");
			check.activationFailed5 = Page("activationFailed5");
			check.activationFailed6 = Page("activationFailed6");
			check.activationFailed = Page("activationFailed");
			check.updateMessage = Page("updateMessage");
			check.updateMessageBreak = Page("updateMessageBreak");
			check.browserActv = Page("browserActv");

			new GameObject("SecurityManager").AddComponent<SecurityManager>();
		}

		/// <summary>A page in each supported language (EN only).</summary>
		static TextAsset[] Page(string name)
		{
			// A missing resource loads as null, so the array then holds one null rather than being
			// empty.
			return new TextAsset[] { (TextAsset)Resources.Load("htmls/security/" + name, typeof(TextAsset)) };
		}
	}
}
