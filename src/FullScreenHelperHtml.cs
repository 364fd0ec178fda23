/*
 * Drives a full-screen PowerUI panel, drawn on a WorldUI just in front of a scene panel, for
 * saving the current scene state or for browsing, loading and deleting saved state files. Each
 * Activate method leaves annotation mode, shows the panel and starts a coroutine that loads a
 * language-indexed HTML asset, waits frames for layout, then scales fonts, padding and images to
 * the screen height and hooks mouse handlers to action divs. A click counts only when mouse down
 * and mouse up land on the same element, and it is dispatched on that element's action attribute.
 * LateUpdate re-lays out the UI on screen size changes while it is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PowerUI;
using UnityEngine.SceneManagement;

public class FullScreenHelperHtml : MonoBehaviour {


	/// <summary>
	/// Scene object found as "FullScreenHtmlPanel"; its active state is what IsShowingFullScreen
	/// reports and what the save action checks.
	/// </summary>
	private GameObject rendererArea;

	public TextAsset[] saveHtmls;
	public TextAsset[] loadHtmls;
	public TextAsset loadFilePrefab;
	
	private WorldUI myUI;
	/// <summary>
	/// Half the screen height, passed as both resolution arguments; for a 1080-high screen this is
	/// 540.
	/// </summary>
	private int pixelDensity;

	private List<Element> shownElements;
	private Camera uiCamera;
	private float uiCameraDepth;
	/// <summary>
	/// Snapshot taken from the main camera in ShowSaveHtml; it is shown as the save preview and
	/// written to disk as PNG on save.
	/// </summary>
	private Texture2D currPreview;

	/// <summary>
	/// The "files" container of the load page; it is null whenever no load page is current, so the
	/// file, exclude and load actions log and return.
	/// </summary>
	private Element filesElem;
	/// <summary>
	/// Target of the last mouse down; DragFiles clears it so the release after a drag is not
	/// treated as a click.
	/// </summary>
	private Element clicked;
	
	/// <summary>
	/// Entries from GetFiles; each ID equals the id attribute of the element generated for it,
	/// which is how clicked elements are matched back to files.
	/// </summary>
	private List<FileLoadInformation> currLoadFiles;

	/// <summary>
	/// -1 makes the next LateUpdate while visible redo the layout; both Show coroutines reset it to
	/// -1 after building their page.
	/// </summary>
	private int lastWidth = -1;
	private int lastHeight = -1;

	public string msg = string.Empty;

	/// <summary>
	/// Negative, so the UI is placed along the panel's backward direction.
	/// </summary>
	private float refZOffset = -0.2f;
	/// <summary>
	/// -1 marks that the template font sizes have not been read yet; they are read once from
	/// whichever page is shown first and reused for every later page.
	/// </summary>
	private int origTitleFontSize = -1;
	private int origTextFontSize = -1;
	
	/// <summary>
	/// A second click on the element with the same id within doubleClickDelta seconds counts as a
	/// double click.
	/// </summary>
	private float lastFileClickTime = -1;
	private float doubleClickDelta = 0.5f;
	private string doubleClickStartElementID = string.Empty;

	// Use this for initialization
	void Start () {
		rendererArea = ReferenceManager.GetReference("FullScreenHtmlPanel");
		uiCamera = ReferenceManager.GetReference("Camera").camera;
		uiCameraDepth = uiCamera.depth;
				
		myUI = new WorldUI("FullScreenHtml", 0,0);
		
		myUI.Layer = LayerMask.NameToLayer("2D GUI");
		myUI.transform.parent = this.transform;

		// Place the UI just off the panel surface by refZOffset along its forward axis.
		myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
		
		pixelDensity = Screen.height/2;
		myUI.SetDimensions(Screen.width,Screen.height);
		myUI.SetResolution(pixelDensity,pixelDensity);
		
		myUI.SetDepthResolution(0.001f);
		myUI.TextFilterMode = FilterMode.Point;
		// Hidden until a Show coroutine has filled and activated it.
		myUI.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(myUI.gameObject.activeInHierarchy){			
			// Only size changes trigger the rebuild, so a steady screen costs one comparison per
			// frame.
			if(lastWidth != Screen.width || lastHeight != Screen.height){
				lastWidth = Screen.width;
				lastHeight = Screen.height;
				
				pixelDensity = Screen.height/2;
				myUI.SetDimensions(Screen.width,Screen.height);
				
				myUI.SetResolution(pixelDensity,pixelDensity);
				myUI.SetDepthResolution(0.001f);
				
				myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
				// Position is reapplied as well because the panel transform may have moved while
				// the UI was hidden.
				myUI.UpdateResolution();
			}
		}
	}

	public void ActivateSaveHtml(){
		// Annotation mode is switched off before the panel appears.
		if(ModeManager.Instance.GetMode()==ModeManager.Mode.Annotation){
			ModeManager.Instance.SetMode(ModeManager.Mode.Default);
		}

		rendererArea.SetActive(true);
		StartCoroutine(ShowSaveHtml());
	}

	public void ActivateLoadHtml(){
		if(ModeManager.Instance.GetMode()==ModeManager.Mode.Annotation){
			ModeManager.Instance.SetMode(ModeManager.Mode.Default);
		}

		rendererArea.SetActive(true);
		StartCoroutine(ShowLoadHtml());
	}

	public void HideFullScreenHtml(){
		// Re-enables the keyboard manager object as the panel closes.
		KeyboardManager.Instance.gameObject.SetActive(true);

		rendererArea.SetActive(false);
		myUI.gameObject.SetActive(false);

		// Undo the depth of 99 set at the end of each Show coroutine.
		uiCamera.depth = uiCameraDepth;

		filesElem = null;//We want to detect if something was clicked or not inside the fullscreen. so null it back
	}

	public bool IsShowingFullScreen(){
		return rendererArea.activeInHierarchy;
	}

	public void InputClickedDown(UIEvent myEvent){
		clicked = myEvent.target;
	}

	//Called by Popup Html. Argument is which button was clicked
	public void InputClicked (UIEvent myEvent){
		// Requires the release to hit the element that received the mouse down; after a drag
		// clicked is null, so nothing fires.
		if(clicked == null || clicked != myEvent.target){
			return;
		}

		string mButtonAction = myEvent.target["action"];

		if(mButtonAction=="HideFullScreenPanel")
		{ 			
			HideFullScreenHtml();
		}
		
		if(mButtonAction=="SaveButtonClicked")
		{
			if(rendererArea.activeInHierarchy)
			{
				// Stores the state under the displayed path with the file name, class and
				// observation inputs.
				SaveManager.Instance.PersistSaveState(myUI.document.getElementById("path").innerHTML,myUI.document.getElementById("FileNameInput").value, myUI.document.getElementById("ClassNameInput").value, myUI.document.getElementById("ObservationInput").value);
				
				HideFullScreenHtml();

				// The preview name path/name_prev.png is the same one GetFiles looks for when
				// listing saves.
				byte[] bytes = currPreview.EncodeToPNG();
				System.IO.File.WriteAllBytes(myUI.document.getElementById("path").innerHTML + "/" + myUI.document.getElementById("FileNameInput").value + "_prev.png", bytes);
			}	
		}

		if(mButtonAction=="FileClicked")
		{
			if(filesElem==null)
			{
				Debug.Log("FilesElement is null while a FileClicked callback occurred");
				return;
			}
			// The clicked element toggles its selection and every other file element is reset to
			// the unselected border, so at most one stays selected.
			foreach(Element e in filesElem.childNodes)
			{
				if(e == myEvent.target){
					//Double click
					if( (Time.time - lastFileClickTime) < doubleClickDelta && e["id"] == doubleClickStartElementID){
						foreach(FileLoadInformation l in currLoadFiles){
							if(l.ID == e["id"]){
								SaveManager.Instance.LoadSaveState(l.path.Replace(".xml",string.Empty));
								HideFullScreenHtml();
								return;
							}
						}
					}
					
					// Border colour "#C94023" is the selection marker; the exclude and load
					// actions find the selected file by this colour.
					if(!e.style.borderColor.Contains("#C94023"))
					{
						e.style.borderColor = "#C94023";
						
						foreach(FileLoadInformation l in currLoadFiles){
							if(l.ID == e["id"]){
								myUI.document.getElementById("SelectedFile").style.display = "block";
								myUI.document.getElementById("SelectedFileName").innerHTML = l.name;
								myUI.document.getElementById("SelectedFileClass").innerHTML = l.className;
								myUI.document.getElementById("SelectedFileDate").innerHTML = l.date;
								myUI.document.getElementById("SelectedFileAnnotationCount").innerHTML = string.Empty + l.annotations;
								myUI.document.getElementById("SelectedFileObs").innerHTML = l.observations;

								if(l.imagePath.Contains("file://")){
									Element selectedPreviewElem = myUI.document.getElementById("SelectedFilePrev");
									selectedPreviewElem["src"] = l.imagePath;
									selectedPreviewElem.style.height = (int) (selectedPreviewElem.style.Computed.PixelWidth * l.aspectCorrection) + "px";
									selectedPreviewElem.style.borderWidth = "2px";
								}else{
									Element selectedPreviewElem = myUI.document.getElementById("SelectedFilePrev");
									selectedPreviewElem["src"] = string.Empty;
									selectedPreviewElem.style.borderWidth = "0px";
								}
							}
						}
	
					}else{
						// A second single click on a selected file deselects it and hides its
						// details.
						e.style.borderColor = "#ecefff";
						myUI.document.getElementById("SelectedFile").style.display = "none";
						
						myUI.UpdateResolution();
					}
				}else{
					e.style.borderColor = "#ecefff";
				}
			}

			// Recorded for every file click, so the first click of a pair sets the time and id the
			// second one is compared against.
			lastFileClickTime = Time.time;
			doubleClickStartElementID = myEvent.target["id"];
		}
				
		if(mButtonAction=="ExcludeButtonClicked")
		{
			if(filesElem==null)
			{
				Debug.Log("FilesElement is null while a exclude file callback occurred");
				return;
			}

			// Deletes the selected save's XML and, unless it uses the default image, its preview
			// PNG, then rebuilds the load page.
			foreach(Element e in filesElem.childNodes){
				if(e.style.borderColor.Contains("#C94023"))
				{
					foreach(FileLoadInformation l in currLoadFiles){
						if(l.ID == e["id"]){
							//Exclude
							XFile.Delete(l.path);
							if(l.imagePath != "ExtraHtml/images/DefaultFilePrev.png"){
								XFile.Delete(l.imagePath.Replace("file://",string.Empty));
							}

							// Cleared so file actions are ignored until ShowLoadHtml assigns the
							// new container.
							filesElem = null;
							//Regenerate for now. We don't need to but that was easier
							StartCoroutine(ShowLoadHtml());
							return;
						}
					}
				}
			}
		
		}
		
		if(mButtonAction=="LoadButtonClicked")
		{
			if(filesElem==null)
			{
				Debug.Log("FilesElement is null while a load file callback occurred");
				return;
			}
			
			// Loads the first element found with the selection colour.
			foreach(Element e in filesElem.childNodes){
				if(e.style.borderColor.Contains("#C94023"))
				{
					foreach(FileLoadInformation l in currLoadFiles){
						if(l.ID == e["id"]){
							SaveManager.Instance.LoadSaveState(l.path.Replace(".xml",string.Empty));
							HideFullScreenHtml();
							return;
						}
					}
				}
			}
		}
	}

	private IEnumerator ShowSaveHtml(){ 
		// One frame is yielded after replacing the body so the new markup is parsed before
		// elements are looked up.
		myUI.document.body.innerHTML = saveHtmls[GlobalSettings.languageIndex].text;
				
		yield return null;
		
		string sceneTitle = HtmlManager.Instance.GetWorldUI().document.title;
		// Defaults under persistentDataPath; Windows uses the Documents folder with forward
		// slashes and Android a fixed sdcard folder. ShowLoadHtml builds the same path, so both
		// must change together for loads to find saves.
		string path = Application.persistentDataPath + "/" + SecurityHelper.GetAppDisplayName() + "/" + sceneTitle;

		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			path = path.Replace("\\", "/") + "/DradeVo/" + SecurityHelper.GetAppDisplayName() + "/" +sceneTitle;
		    
		}else if(Application.platform == RuntimePlatform.Android){
			path = "/sdcard/DradeVo/" + SecurityHelper.GetAppDisplayName() + "/" +sceneTitle;
		}

		myUI.document.getElementById("path").innerHTML = path;
		
		// Suggests the first free name from sceneTitle_1 to sceneTitle_99; if _1 and _2 exist it
		// proposes _3, and if all 99 exist it falls back to sceneTitle_curr.
		int i = 1;
		while(i < 100)
		{
			if(!SaveManager.Instance.FileExists(path,sceneTitle + "_" + i))
			{
				myUI.document.getElementById("FileNameInput").value = sceneTitle + "_" + i;
				break;
			}
			if(i == 99)
			{
				myUI.document.getElementById("FileNameInput").value = sceneTitle + "_curr";
			}
			i++;
		}
		
		myUI.gameObject.SetActive(true);
		
		yield return null;
		yield return null;//Resolution updates after this and it messes our adjust logic up. So just wait two frames

		if(origTitleFontSize==-1){
			// Parses inline styles such as "20px", so these elements must carry a px font size in
			// their template.
			origTitleFontSize = int.Parse(myUI.document.getElementById("SceneTitle").style.fontSize.Replace("px",string.Empty));
			origTextFontSize = int.Parse(myUI.document.getElementById("FileNamePrompt").style.fontSize.Replace("px",string.Empty));
		}

		// Scales against a 752-pixel reference height: a 20px title on a 1080-high screen becomes
		// 28px with padding 11px (20 * 0.4 * 1080 / 752 = 11.49, truncated).
		string newFontSizeTitle = string.Empty + (int)(origTitleFontSize *  (float) Screen.height/ 752f) + "px";
		string paddingTitle = string.Empty + (int)(origTitleFontSize * 0.4f * Screen.height / 752f) + "px";
		
		string newFontSizeText = string.Empty + (int)((float)origTextFontSize * Screen.height/ 752f) + "px";
		string paddingText = string.Empty + (int)(origTextFontSize * 0.4f * Screen.height / 752f) + "px";
		
		foreach(Element elem in myUI.document.body.getElementsByTagName("div"))
		{
			if(elem["class"]!=null && elem["class"]=="contentTitle"){
				elem.style.fontSize = newFontSizeTitle;
				elem.style.padding = paddingTitle;
			}
			
			if(elem["class"]!=null && elem["class"]=="contentText"){
				elem.style.fontSize = newFontSizeText;
				elem.style.padding = paddingText;
			}

			// Every div with an action attribute gets the down/up pair that InputClicked relies
			// on.
			if(elem["action"]!=null)
			{
				elem.OnMouseDown += InputClickedDown;
				elem.OnMouseUp += InputClicked;
			}
		}
		foreach(Element elem in myUI.document.body.getElementsByTagName("textarea"))
		{
			if(elem["class"]!=null){
				if(elem["class"]=="contentText" || elem["class"]=="inputContent"){
					elem.style.fontSize = newFontSizeText;
					elem.style.padding = paddingText;
				}
			}
		}


		Element topImg = myUI.document.getElementById("topImage");
		// Makes the image square by copying its computed height into its width.
		topImg.style.width = string.Empty + topImg.style.Computed.PixelHeight + "px";

		Element bottomImg = myUI.document.getElementById("bottomImage");
		bottomImg.style.width = string.Empty + bottomImg.style.Computed.PixelHeight + "px"; 

		//Center image relative to label
		Element label = myUI.document.getElementById("bottomImageLabel");
		// Centres the label under the image: a 60px image and 40px label give 30 - 20 = 10px.
		int labelLeft = (int) (bottomImg.style.Computed.PixelHeight * .5f) - (int) (label.style.Computed.PixelWidth * .5f);
		label.style.left = labelLeft + "px";

		Element prevImg = myUI.document.getElementById("PrevImg");

		prevImg["src"] = string.Empty;

		// Height over width; 1080 / 1920 gives 0.5625, so the snapshot below is 512 x 288.
		float aspect = (float)Screen.height / Screen.width;
		prevImg.style.height = (int) (prevImg.style.Computed.PixelWidth * aspect) + "px";

		myUI.document.getElementById("DateOfToday").innerHTML = System.DateTime.Now.ToString("dd/MM/yy");

		GameObject allLines = GameObject.Find("LinesDrawn");
		if(allLines == null){
			myUI.document.getElementById("AnnotationCount").innerHTML = "0";
		}else{
			// Counts SelectableObject components under "LinesDrawn", inactive ones included; no
			// such object means zero annotations.
			myUI.document.getElementById("AnnotationCount").innerHTML = string.Empty + allLines.GetComponentsInChildren<SelectableObject>(true).Length;
		}
			
		currPreview = Camera.main.GetComponent<CameraHover>().SetViewToTexture(512,(int) (512 * aspect));
		ImageCache.Add("SavePreview",currPreview);

		yield return null;
		yield return null;//We need to wait for the frame to finish so that svg's actually render. That takes effect normally the frame after ( when unity finishes rendering )

		myUI.document.getElementById("PrevImg")["src"] = "cache://SavePreview";

		// Raises the UI camera to depth 99; HideFullScreenHtml restores the stored depth.
		uiCamera.depth = 99;
		lastWidth = -1;
	}

	private IEnumerator ShowLoadHtml(){ 
		myUI.document.body.innerHTML = loadHtmls[GlobalSettings.languageIndex].text;

		yield return null;

		string sceneName = HtmlManager.Instance.GetWorldUI().document.title;
		string path = Application.persistentDataPath + "/" + SecurityHelper.GetAppDisplayName() + "/" + sceneName;

		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			path = path.Replace("\\", "/") + "/DradeVo/" + SecurityHelper.GetAppDisplayName() + "/" +sceneName;
			
		}else if(Application.platform == RuntimePlatform.Android){
			path = "/sdcard/DradeVo/" + SecurityHelper.GetAppDisplayName() + "/" +sceneName;
		}

		myUI.document.getElementById("path").innerHTML = path;

		// An empty or missing folder yields an empty list, which leads to the no-files message
		// below.
		currLoadFiles = GetFiles(path);

		string files = string.Empty;

		for(int i=0; i < currLoadFiles.Count; i++){
			//Read from prefab
			string file = loadFilePrefab.text.ToString();

			// Lays files out four per column: the row gives top 0, 25, 50 or 75, and each column
			// shifts left by half the screen height, so i = 5 on a 1080-high screen gets top 25
			// and left 540.
			int top = (i % 4) * 25;
			float fileWidth = Screen.height*0.5f;
			int left = (i/4) * (int)fileWidth;

			file = file.Replace("#ID#",currLoadFiles[i].ID);
			file = eXtendsString.Replace(file, "#TOP#", top);
			file = eXtendsString.Replace(file, "#LEFT#", left);

			file = file.Replace("#DATE#", currLoadFiles[i].date );
			file = file.Replace("#FILENAME#", currLoadFiles[i].name);
			file = file.Replace("#CLASSTKN#", LanguageManager.GetMessage("CLASS"));
			file = file.Replace("#CLASSNAME#", currLoadFiles[i].className);
			file = file.Replace("#PREVIMG#", currLoadFiles[i].imagePath);

			// Preview height is 80 times aspectCorrection, centred in a 100-unit box: 0.5625 gives
			// height 45 and top 27.5.
			float heightPrev = 80 * currLoadFiles[i].aspectCorrection;
			float topPrev = (100 - heightPrev) *0.5f;
			file = file.Replace("#PREVIMGH#", string.Empty + heightPrev);
			file = file.Replace("#PREVIMGT#", string.Empty + topPrev);

			files += file;
		}

		if(currLoadFiles.Count == 0){
			files = LanguageManager.GetMessage("NO_FILES_SAVED");
		}

		filesElem = myUI.document.getElementById("files");
		filesElem.innerHTML = files;

		myUI.gameObject.SetActive(true);

		yield return null;
		yield return null;//We need to wait for the frame to finish so that svg's actually render. That takes effect normally the frame after ( when unity finishes rendering )


		if(origTitleFontSize==-1){
			origTitleFontSize = int.Parse(myUI.document.getElementById("SceneTitle").style.fontSize.Replace("px",string.Empty));
			// On the load page the text size comes from the path element.
			origTextFontSize = int.Parse(myUI.document.getElementById("path").style.fontSize.Replace("px",string.Empty));
		}

		string newFontSizeTitle = string.Empty + (int)(origTitleFontSize *  (float) Screen.height/ 752f) + "px";
		string paddingTitle = string.Empty + (int)(origTitleFontSize * 0.4f * Screen.height / 752f) + "px";
		
		string newFontSizeText = string.Empty + (int)((float)origTextFontSize * Screen.height/ 752f) + "px";
		string paddingText = string.Empty + (int)(origTextFontSize * 0.4f * Screen.height / 752f) + "px";
		
		foreach(Element elem in myUI.document.body.getElementsByTagName("div"))
		{
			if(elem["class"]!=null && elem["class"]=="contentTitle"){
				elem.style.fontSize = newFontSizeTitle;
				elem.style.padding = paddingTitle;
			}
			
			if(elem["class"]!=null && elem["class"]=="contentText"){
				elem.style.fontSize = newFontSizeText;
				elem.style.padding = paddingText;
			}
			
			if(elem["class"]!=null && elem["class"]=="fileDescription"){
				// Description boxes are made four times as wide as their computed height.
				elem.style.width = (elem.style.Computed.PixelHeight * 4) + "px";
			}

			if(elem["action"]!=null)
			{
				elem.OnMouseDown += InputClickedDown;
				elem.OnMouseUp += InputClicked;
			}
		}

		Element topImg = myUI.document.getElementById("topImage");
		topImg.style.width = string.Empty + topImg.style.Computed.PixelHeight + "px";
		
		Element bottomImg = myUI.document.getElementById("bottomImage");
		bottomImg.style.width = string.Empty + bottomImg.style.Computed.PixelHeight + "px"; 

		Element bottomImg2 = myUI.document.getElementById("bottomImage2");
		bottomImg2.style.width = string.Empty + bottomImg2.style.Computed.PixelHeight + "px";
		// The second bottom image sits one image height to the right, and its label below is
		// offset by the same amount.
		bottomImg2.style.left = string.Empty + bottomImg2.style.Computed.PixelHeight + "px"; 

		//Center image relative to label
		Element label = myUI.document.getElementById("bottomImageLabel");
		int labelLeft = (int) (bottomImg.style.Computed.PixelHeight * .5f) - (int) (label.style.Computed.PixelWidth * .5f);
		label.style.left = labelLeft + "px";

		labelLeft += bottomImg.style.Computed.PixelHeight;
		myUI.document.getElementById("bottomImageLabel2").style.left = labelLeft + "px";

		uiCamera.depth = 99;
		lastWidth = -1;
	}

	/// <summary>
	/// Scrolls the file list horizontally by changing its left style, a percentage parsed with the
	/// invariant culture. Left is kept between 4% and a lower bound from the content width; on a
	/// 1920 x 1080 screen with 9 files the width is 2 * 540 + 529 = 1609, which is 83.8% of the
	/// screen, giving a bound of 75 - 83.8 - 4 = -12.8%. When the content fits, the bound is capped
	/// at 4 and the list does not move.
	/// </summary>
	public void DragFiles(float amount){
		if(filesElem == null){ return; }

		clicked = null;

		//In percentage;
        var percentDrag = amount * 100f / Screen.width;

        var leftValStr = filesElem.style.left;
        var currPercent = float.Parse(leftValStr.Replace("%", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
       	
       	float fileWidth = Screen.height*0.5f;
       	int width = ((filesElem.childElementCount-1) / 4) * (int)fileWidth + (int) (Screen.height*0.49f);

       	float maxWidthPercentage = width /(float) Screen.width;

       	float targetPercent = 75f - (maxWidthPercentage * 100) - 4;
 
       	if(targetPercent > 4){
       		targetPercent = 4;
       	}
       	
        var newPercent = currPercent + percentDrag;

        if(newPercent  > 4){
        	newPercent = 4;
        }else if(newPercent < targetPercent){
        	newPercent = targetPercent;
        }

        filesElem.style.left = newPercent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";
	}

	/// <summary>
	/// Builds one entry per XML file in the folder that SaveManager reads as non-null; read errors
	/// are logged and skipped, and a missing folder gives an empty list. IDs come from the count of
	/// accepted entries, so they run file0, file1 and so on with no gaps.
	/// </summary>
	public List<FileLoadInformation> GetFiles(string path){
		List<FileLoadInformation> loadInfos = new List<FileLoadInformation>();
		if(!System.IO.Directory.Exists(path)){
			return loadInfos;
		}
		string[] files = System.IO.Directory.GetFiles(path);

		foreach (string file in files)
		{
			string tempFile = file.Replace("\\","/");
			// Checks the ending "xml" without the dot.
			if (!tempFile.EndsWith("xml")){ continue; }

			string tempFile2 = tempFile.Replace(".xml",string.Empty);

            SaveState xml;
            try{
            	xml = SaveManager.Instance.GetSaveStateFromFile(tempFile2);
			}catch(System.Exception e){
				Debug.Log("Could not load xml " + tempFile2 + " error:" + e.ToString());
				continue;
			}

			if(xml != null)
			{
				FileLoadInformation fileInfo = new FileLoadInformation();

				fileInfo.ID = "file" + loadInfos.Count;
				fileInfo.path = tempFile;
				fileInfo.name = tempFile.Split('/')[tempFile.Split('/').Length -1].Replace(".xml",string.Empty);
				fileInfo.aspectCorrection = xml.data.aspectCorrection;

				if(System.IO.File.Exists(tempFile.Replace(".xml","_prev.png"))){
					fileInfo.imagePath = "file://" + tempFile.Replace(".xml","_prev.png");
				}else{
					fileInfo.imagePath = "ExtraHtml/images/DefaultFilePrev.png";
					// Default preview is treated as square, so its aspect correction is forced to
					// 1.
					fileInfo.aspectCorrection = 1;
				}

				fileInfo.sceneName = xml.data.sceneName;
				fileInfo.className = xml.data.className;
				fileInfo.observations = xml.data.observations;
				fileInfo.date = xml.data.date;

				fileInfo.annotations = xml.data.annotations.Count;
				loadInfos.Add(fileInfo);
			}
		}
		return loadInfos;
	}

	void OnGUI(){
		// Draws the message in a fixed 800 x 500 box whenever msg is non-empty.
		if(msg != string.Empty){
			GUI.Box(new Rect(0,0,800,500),msg);
		}
	}
}
