// The installer, a program of its own with two scenes. The first holds InstallerService: run as the
// service (from a terminal) it starts the installer's runtime and waits for it; run as the runtime it
// shows its loading label and loads "InstallerRuntime". That scene holds InstallerSystem with its
// NGUI screens (start, running, finish), the buttons that call it and the labels that take its
// messages, each with the inspector values the code reads. Art is blank placeholders.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Two builds share the static fields below: Root sets guiLayer, which every Node reads, and
	/// BuildRuntime sets system, which Label and FinishButtons copy into the components they make,
	/// so each build must call Root first and the runtime must assign system before its first
	/// labelled widget.
	/// </summary>
	public static class InstallerScene
	{
		public const string ServiceName = "InstallerService";
		public const string RuntimeName = "InstallerRuntime";

		static int guiLayer;
		static InstallerSystem system;

		public static void BuildService()
		{
			Transform loading = Root("Loading");
			InstallerService service = new GameObject("InstallerService").AddComponent<InstallerService>();
			service.destroyOnService = loading.gameObject;
			service.progressLabel = Widget<UILabel>("LoadingProgress", loading);
		}

		public static void BuildRuntime()
		{
			Transform root = Root("InstallerUI");
			// Assigned before any Label or FinishButtons call; an InstallerRegisterLabel made
			// earlier would keep a null installerSystem.
			system = new GameObject("InstallerSystem").AddComponent<InstallerSystem>();
			system.logoTexture = Widget<UITexture>("Logo", root);
			system.logoTexture.mainTexture = Blank("logo");
			system.selectPackageBackgroundColor = Color.white;
			system.popupCloseButtonTexture = Blank("popup_close");
			system.popupBlankTexture = Blank("popup_blank");
			system.popupCheckboxActive = Blank("checkbox_on");
			system.popupCheckboxDeactive = Blank("checkbox_off");
			// A null label id makes a bare clickable widget, so these window buttons carry no
			// text.
			Button<InstallerButtonMinimize>("MinimizeButton", root, null);
			Button<InstallerButtonExit>("CloseButton", root, null);
			Button<InstallerButtonHiperlink>("WebsiteLink", root, "copyright");

			Transform start = Node("ModeStart", root).transform;
			system.modeStartGO = start.gameObject;
			Label("Title", start, "start_title");
			Label("FolderLabel", start, "start_folder");
			system.extractFolderInput = Button<UIInput>("FolderInput", start, null);
			// The input's text goes to a child widget named Text rather than to the input's own
			// object.
			system.extractFolderInput.label = Widget<UILabel>("Text", system.extractFolderInput.transform);
			system.checkboxShortcut = Button<UICheckbox>("ShortcutCheckbox", start, "start_shortcut");
			system.checkboxTermsOfUse = Button<UICheckbox>("TermsCheckbox", start, "start_terms");
			// The terms checkbox starts unchecked regardless of UICheckbox's default.
			system.checkboxTermsOfUse.isChecked = false;
			Button<InstallerButtonTermsOfUse>("TermsButton", start, "start_button_terms").installerSystem = system;
			// Two install button groups hang under separate nodes, a single one and a pack one
			// with an extra choose button, and InstallerSystem holds both GameObjects.
			system.installButtonsSingleGO = Node("InstallButtonsSingle", start);
			Button<InstallerButtonInstall>("InstallButton", system.installButtonsSingleGO.transform, "start_button_install").installerSystem = system;
			Button<InstallerButtonExit>("ExitButton", system.installButtonsSingleGO.transform, "start_button_exit");
			system.installButtonsPackGO = Node("InstallButtonsPack", start);
			Button<InstallerButtonChoose>("ChooseButton", system.installButtonsPackGO.transform, "start_button_choose").installerSystem = system;
			Button<InstallerButtonInstall>("InstallButton", system.installButtonsPackGO.transform, "start_button_install").installerSystem = system;

			Transform running = Node("ModeRunning", root).transform;
			system.modeRunningGO = running.gameObject;
			system.progressInfoLabel = Widget<UILabel>("ProgressInfo", running);
			system.progressSingle = Widget<UISlider>("ProgressSingle", running);
			system.progressSingleLabel = Widget<UILabel>("ProgressSingleLabel", running);
			system.progressTotalGO = Node("ProgressTotal", running);
			system.progressTotal = Widget<UISlider>("ProgressTotalBar", system.progressTotalGO.transform);
			system.progressTotalLabel = Widget<UILabel>("ProgressTotalLabel", system.progressTotalGO.transform);

			Transform finish = Node("ModeFinish", root).transform;
			system.modeFinishGO = finish.gameObject;
			Label("FinishTitle", finish, "finish_title");
			// FinishButtons runs twice, giving the single and the pack groups each their own open
			// and exit buttons.
			system.finishButtonsSingleGO = FinishButtons("FinishButtonsSingle", finish);
			system.finishButtonsPackGO = FinishButtons("FinishButtonsPack", finish);

			system.popupWindowBlackScreenGO = Node("PopupBlackScreen", root);
			// Both black screens start hidden.
			system.popupWindowBlackScreenGO.SetActive(false);
			system.dialogMessageBlackScreenGO = Node("DialogBlackScreen", root);
			system.dialogMessageBlackScreenGO.SetActive(false);
		}

		static GameObject FinishButtons(string name, Transform parent)
		{
			GameObject group = Node(name, parent);
			Button<InstallerButtonOpen>("OpenButton", group.transform, "finish_button_open").installerSystem = system;
			Button<InstallerButtonExit>("ExitButton", group.transform, "finish_button_exit");
			return group;
		}

		/// <summary>An NGUI root on the GUI layer with its camera.</summary>
		static Transform Root(string name)
		{
			// Looked up on every call, so BuildService and BuildRuntime each get the layer before
			// their first Node.
			guiLayer = LayerMask.NameToLayer("2D GUI");
			GameObject root = new GameObject(name);
			root.layer = guiLayer;
			root.AddComponent<UIRoot>();
			// The camera is a child widget of the root, so it also lands on the GUI layer.
			Camera camera = Widget<Camera>("Camera", root.transform);
			camera.orthographic = true;
			camera.orthographicSize = 1f;
			// Only the GUI layer is drawn; for a layer index of 8 the mask is 1 << 8 = 256, a
			// single bit.
			camera.cullingMask = 1 << guiLayer;
			return root.transform;
		}

		/// <summary>A clickable widget with a collider and, given a message id, its label.</summary>
		static T Button<T>(string name, Transform parent, string labelId) where T : Component
		{
			T button = Widget<T>(name, parent);
			// The collider is added with its default size, since NGUI delivers clicks only to
			// objects with colliders.
			button.gameObject.AddComponent<BoxCollider>();
			// The label is a child named Label, so one button and its text move together.
			if (labelId != null) Label("Label", button.transform, labelId);
			return button;
		}

		/// <summary>A label whose text is InstallerSystem's message of that id.</summary>
		static void Label(string name, Transform parent, string id)
		{
			// The UILabel's text comes from InstallerSystem's message registered under id, not
			// from this builder.
			InstallerRegisterLabel register = Widget<UILabel>(name, parent).gameObject.AddComponent<InstallerRegisterLabel>();
			register.installerSystem = system;
			register.id = id;
		}

		static Texture2D Blank(string name)
		{
			// A 1×1 texture whose only distinguishing mark is its name.
			Texture2D texture = new Texture2D(1, 1);
			texture.name = name;
			return texture;
		}

		static GameObject Node(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			// Every node, and so every widget, is put on the layer the latest Root found, which
			// keeps it inside that camera's culling mask.
			go.layer = guiLayer;
			go.transform.parent = parent;
			return go;
		}

		static T Widget<T>(string name, Transform parent) where T : Component
		{
			// The component is returned so callers can set its fields at once and reach its object
			// through gameObject.
			return Node(name, parent).AddComponent<T>();
		}
	}
}
