/*
 * Saves and restores the scene's teaching state: camera and orbit target, selected object, current
 * step, each SelectableObject's highlight, transparency, detail and active flags, and the
 * annotations kept under "LinesDrawn". PersistSaveState walks the scene into a SaveState and hands
 * it to SaveStateManipulator to write. LoadSaveStateNow reads one back and rebuilds the scene from
 * it. Save and load match annotation parts only by object name ("Annotation", "Center", "line",
 * "ReferenceLine", "AnnotationLabel", "Label"), so both sides must keep the same names for a save
 * to load back.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour
{
	// Avoid duplicated objects
	private static SaveManager instance;
	/// <summary>
	/// Returns the cached instance, or else finds the object named "SaveManager" and caches its
	/// component. If neither exists, it returns null.
	/// </summary>
	public static SaveManager Instance { 
		get { 
			if (instance){return instance;}
			else
			{
				GameObject sceneObjects = GameObject.Find("SaveManager");
				if (sceneObjects) //not null
				{
					SaveManager sa = sceneObjects.GetComponent<SaveManager>();
					if (sa) //not null
					{
						instance = sa;
						return sa;
					}
				}
				return instance;
			}
		} 
	}

	
	private HtmlManager htmlManager;
    public GameObject keyboardManager;
	
	/// <summary>
	/// Width of the reference line built for each loaded annotation.
	/// </summary>
	private float annotationReferenceLineWidth = 0.007f;
	
	void Start ()
	{
		htmlManager = HtmlManager.Instance;
		// Overwrites any keyboard object assigned in the Inspector with the KeyboardManager's own
		// object.
		keyboardManager = KeyboardManager.Instance.gameObject;

	}
	
	public void LoadBtn ()
	{
		htmlManager.GetComponent<FullScreenHelperHtml>().ActivateLoadHtml();
	}
	
	public void SaveBtn ()
	{
		keyboardManager.SetActive(false);
		htmlManager.GetComponent<FullScreenHelperHtml>().ActivateSaveHtml();

	}
	public bool FileExists(string path, string fileName)
	{
        // Builds the file name by joining with "/" and appending ".xml", so path "saves" and
        // fileName "a" check "saves/a.xml".
        return File.Exists(path + "/" + fileName + ".xml");
	}
	
	public void LoadSaveState(string path)
	{
		// Loading by reloading the current level: DontDestroyOnLoad keeps this object and its
		// fileName alive across the reload.
		GameObject go = new GameObject ("LoadSceneGO");
		StartSceneAndLoadSaveState temp = go.AddComponent<StartSceneAndLoadSaveState>();
		DontDestroyOnLoad(go);
		temp.fileName = path;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Returns false, leaving the scene as it is, when the file gives no SaveState; any drawing in
	/// progress has already been stopped. Otherwise it clears the old annotations and restores the
	/// step, then the annotations, then the selection and object states, and sets the camera last.
	/// </summary>
	public bool LoadSaveStateNow(string path)
	{
		AnalyticsManager.OnUseTool(AnalyticsManager.ToolType.Load);
		SelectManager selman = SelectManager.Instance;
		CameraHover camhover = Camera.main.GetComponent<CameraHover>();
		KeyboardManager keyman = KeyboardManager.Instance;
        AnnotationManager theAnnotationManager = AnnotationManager.Instance;
		Camera cam = Camera.main.camera;

        // Drawing is stopped before the existing lines are destroyed below.
        if (theAnnotationManager.IsDrawing())
        {
            theAnnotationManager.StopDrawing();
        }

		SaveState saveState = SaveStateManipulator.LoadSaveState(path);
		
		if(saveState == null)
		{
			Debug.Log("Save state is null, returning " + path);
			return false;
		}
		
		// Destroy all lines (annotations)
		Component[] lines = GameObject.Find("LinesDrawn").GetComponentsInChildren(typeof(Transform), true);
		// The search includes the Transform of "LinesDrawn" itself, so the name check keeps the
		// root and destroys only what lies under it.
		foreach(Transform line in lines)
		{
			if(!line.gameObject.name.Equals("LinesDrawn"))
			{
				Destroy (line.gameObject);
			}
		}
		
		//Load to step
		if(saveState.data.currentStep != string.Empty)
		{
		// Runs only when a step ID was stored. An empty ID leaves the current step as it is.
		htmlManager.SelectStepByID(saveState.data.currentStep);
		// Selecting the step starts the camera's tween toward its object, which would carry the
		// camera away from the stored pose applied at the end; a snap ends the tween.
		camhover.SnapToSelectableObject(selman.GetSelected());
		}


		// Create annotations
		foreach(SavedAnnotation annotation in saveState.data.annotations)
		{
			// Create the plane itself
	
			Mesh plane = new Mesh();
			plane.name = "Annotation_Plane";
			// The uv and triangle arrays below assume exactly four saved vertices, since index 3
			// is the highest one used and Unity needs one uv per vertex.
			plane.vertices = annotation.vertex;
			Vector2[] uv;
			uv = new Vector2[] {
				new Vector2 (0, 0),
				new Vector2 (0, 1),
				new Vector2(1, 1),
				new Vector2 (1, 0)
			};
			plane.uv = uv;
			
			int[] triangles;
			// The same two triangles appear a second time with reversed winding, so the quad has
			// faces on both sides and stays visible from behind.
			triangles = new int[]{
				0, 1, 2,
				0, 2, 3,
				
				2, 1, 0,
				3, 2, 0
			};
			plane.triangles = triangles;
			plane.RecalculateNormals();
			
			System.Type[] ctype = new System.Type[]{typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider)};
			// The name must be exactly "Annotation", because saving collects annotations by that
			// name.
			GameObject container = new GameObject("Annotation", ctype);
			// Parenting under "LinesDrawn" lets the next load clear it and lets saving find it.
			container.transform.parent = GameObject.Find ("LinesDrawn").transform;
			container.tag = "annotation";
			
			(container.GetComponent("MeshFilter") as MeshFilter).mesh = plane;
			
			(container.GetComponent("MeshCollider") as MeshCollider).sharedMesh = plane;
			
			
			// Translucent black, at 10% alpha. The reference line below uses the same material.
			Material material = new Material(Shader.Find("Transparent/Diffuse"));
			material.color = new Color(0f, 0f, 0f, 0.1f);
			container.renderer.material = material;
			
			// The stored centre pose is kept on a child named "Center", and saving reads it back
			// from that child.
			GameObject centerHolder = new GameObject("Center");
			centerHolder.transform.position = annotation.centerPosition;
			centerHolder.transform.rotation = annotation.centerRotation;
			centerHolder.transform.parent = container.transform;
			
			// Saving reads this child by the name "ReferenceLine" and takes positions 0 and 1 as
			// the two reference vertices.
			GameObject refLine = new GameObject("ReferenceLine");
			refLine.transform.parent = container.transform;
			AnnotationLineRenderer alr = refLine.AddComponent("AnnotationLineRenderer") as AnnotationLineRenderer;
			alr.Init(annotationReferenceLineWidth, material);
			
			alr.SetPosition(0, annotation.referenceVertex1);
			alr.SetPosition(1, annotation.referenceVertex2);
			
			
			foreach(SavedLine line in annotation.lines)
			{
				// Each stroke object is named "line", because saving collects only
				// AnnotationLineRenderers on objects with that name, which leaves the reference
				// line out.
				GameObject lineGO = new GameObject("line");
				lineGO.transform.parent = container.transform;
				lineGO.layer = line.layer;
				
				AnnotationLineRenderer alr2 = lineGO.AddComponent("AnnotationLineRenderer") as AnnotationLineRenderer;
                alr2.Init(line.width, AnnotationManager.Instance.material, line.positions);
				
				// Reading renderer.material gives this renderer its own material copy, so the
				// saved color applies only to this stroke.
				alr2.gameObject.renderer.material.color = line.color;
			}
		
			foreach(SavedLabel label in annotation.labels)
			{
				GameObject Instance = (GameObject)Instantiate(keyman.prefabLabel);
                // Saving finds labels by the name "AnnotationLabel" and then reads the descendant
                // named "Label", so the prefab's UILabel child must carry that name for a label to
                // load back.
                Instance.name = "AnnotationLabel";
				Instance.transform.parent = container.transform;
				// From here Instance refers to the UILabel child, so the pose, color and text are
				// set on the child, not on the prefab root.
				Instance = Instance.GetComponentInChildren<UILabel>().gameObject;
                Instance.transform.localScale = label.localScale;
                Instance.transform.position = label.position;
                Instance.transform.rotation = label.rotation;
				Instance.GetComponent<UILabel>().color = label.color;
				Instance.GetComponent<UILabel>().text = label.text;

			
			}
		
			//OnFileLoad SelectableObject to container
			container.AddComponent("SelectableObject");
			
			(container.GetComponent("SelectableObject") as SelectableObject).idealObservationDistance = annotation.distanceFactor;
			(container.GetComponent("SelectableObject") as SelectableObject).minObservationDistance = annotation.distanceFactor;
			(container.GetComponent("SelectableObject") as SelectableObject).maxObservationDistance = annotation.distanceFactor * 2;
				
			// An anchor ID that matches no scene object still gets an AnnotationPlaque with no
			// anchor, because saving later reads that component without a null check.
			if(annotation.anchorID == string.Empty)
			{
				(container.AddComponent("AnnotationPlaque") as AnnotationPlaque).anchor = null;
			}
			else
			{
				// Inactive objects are searched as well. If several objects share the anchor ID,
				// each match adds its own AnnotationPlaque.
				SelectableObject[] selectables2 = ReferenceManager.GetReference("SceneObjects").GetComponentsInChildren<SelectableObject>(true);
			
				foreach(SelectableObject selectable2 in selectables2)
				{
					if(selectable2.GetUniqueID() == annotation.anchorID)
					{
						(container.AddComponent("AnnotationPlaque") as AnnotationPlaque).anchor = selectable2;
					}
				}
				// If no object matched the ID, the annotation still gets a plaque with a null
				// anchor.
				if(container.GetComponent<AnnotationPlaque>() == null)
				{
					(container.AddComponent("AnnotationPlaque") as AnnotationPlaque).anchor = null;
				}
			}
		}
		
		// Activate selected only after all stuff has been loaded
		if(saveState.data.selectedObjectID == string.Empty)
		{
			// An empty stored ID clears the selection without moving the camera.
			selman.SelectWithoutAdjustingCamera(null);
		}
		else
		{
			// The first object whose ID matches is selected. If none matches, the selection stays
			// as it was.
			SelectableObject[] selectables = ReferenceManager.GetReference("SceneObjects").GetComponentsInChildren<SelectableObject>(true);
			
			foreach(SelectableObject selectable in selectables)
			{				
				if(selectable.GetUniqueID() == saveState.data.selectedObjectID)
				{
						selman.SelectWithoutAdjustingCamera(selectable);
						break;
				}
			}
		}
		
		
		// Restore selectable states
		SelectableObject[] allSels = ReferenceManager.GetReference("SceneObjects").GetComponentsInChildren<SelectableObject>(true);
		// Each scene object is compared with the saved entries by ID, and the first match applies.
		// Objects with no saved entry keep their current state.
		foreach(SelectableObject sel in allSels)
		{
			foreach(SavedSelectedObject ssel in saveState.data.selectables)
			{
				if(sel.GetUniqueID() == ssel.objID)
				{
					sel.Highlight(ssel.highlighted, ssel.highlightColor);
					sel.SetTransparent(ssel.isTransparent);
					sel.ShowDetail(ssel.showingDetail);
					sel.gameObject.SetActive(ssel.active);				
					break;
				}
			}
		}
		
		// State of camera and target
		cam.transform.position = saveState.data.cameraPosition;
		cam.transform.rotation = saveState.data.cameraRotation;
		// The orbit target, the distance and its limits are set after the selection, so the stored
		// pose is the one that remains.
		camhover.GetTarget().transform.position = saveState.data.targetPosition;
		camhover.GetTarget().transform.rotation = saveState.data.targetRotation;
		camhover.distance = saveState.data.cameraDistance;
		camhover.minDist = saveState.data.cameraMinDist;
		camhover.maxDist = saveState.data.cameraMaxDist;
		return true;
	}
	
	public SaveState GetSaveStateFromFile(string path)
	{
		// Only reads and parses the file, without changing the scene.
		return SaveStateManipulator.LoadSaveState(path);
	}
	
	/// <summary>
	/// The class name and observations default to empty strings and are stored as given.
	/// </summary>
	public void PersistSaveState(string path, string fileName, string givenClassName = "", string observations = "")
	{
		AnalyticsManager.OnUseTool(AnalyticsManager.ToolType.Save);
		SelectManager selman = SelectManager.Instance;
		CameraHover camhover = Camera.main.GetComponent<CameraHover>();
		Camera cam = Camera.main.camera;

        //before saving make sure the drawer isnt selected;
        if (selman.GetSelected() != null && selman.GetSelected().GetComponent<AnnotationPlaque>() != null)
        {
            // Clearing an annotation selection makes the stored selectedObjectID empty instead of
            // naming an annotation. The camera pose is read only after this call.
            selman.Select(null);
        }

		
		SaveState saveState = new SaveState ();
		
		saveState.data.annotations = new List<SavedAnnotation>();
		saveState.data.selectables = new List<SavedSelectedObject>();
		
		saveState.data.cameraPosition = cam.transform.position;
		saveState.data.cameraRotation = cam.transform.rotation;
		saveState.data.targetPosition = camhover.GetTarget().transform.position;
		saveState.data.targetRotation = camhover.GetTarget().transform.rotation;
		saveState.data.cameraDistance = camhover.distance;
		saveState.data.cameraMinDist = camhover.minDist;
		saveState.data.cameraMaxDist = camhover.maxDist;
	
		// Other stuff
		saveState.data.sceneName = Application.loadedLevelName;
		
		saveState.data.className = givenClassName;
		saveState.data.observations = observations;
		
		// In a .NET custom format "/" is the culture's date separator, so the stored text follows
		// the current culture.
		saveState.data.date = System.DateTime.Now.ToString("dd/MM/yy");
		// The float cast avoids integer division: 1080 / 1920 gives 0.5625 here, but would give 0
		// with ints.
		saveState.data.aspectCorrection = (float)Screen.height / Screen.width;
		
		if(selman.GetSelected() != null)
		{
			saveState.data.selectedObjectID = selman.GetSelected().GetUniqueID();
		}
		else
		{
			saveState.data.selectedObjectID = string.Empty;
		}
		//Save Step
		saveState.data.currentStep = htmlManager.GetSelectedStepID();
		
		
		// The true flag includes inactive objects, so hidden objects are saved with active set to
		// false.
		SelectableObject[] selectables = ReferenceManager.GetReference("SceneObjects").GetComponentsInChildren<SelectableObject>(true);

		
		foreach(SelectableObject selectable in selectables)
		{
			SavedSelectedObject savedObj = new SavedSelectedObject();
			savedObj.highlightColor = selectable.GetLastHighlightColor();
			savedObj.highlighted = selectable.IsHighlighted();
			savedObj.isTransparent = selectable.IsTransparent();
			savedObj.showingDetail = selectable.IsShowingDetail();
			savedObj.objID = selectable.GetUniqueID();
			savedObj.active = selectable.gameObject.activeSelf;
				
			saveState.data.selectables.Add(savedObj);
		}
		
		//PEGA TODOS OS TRANSFORM E GAMEOBJECTS DA PASTA ONDE FICAM OS FILHOS DAS ANOTAÇÕES ('LinesDrawn')
		Component[] transforms = GameObject.Find("LinesDrawn").GetComponentsInChildren(typeof(Transform), true);
		// Searches every depth under "LinesDrawn" for exact-name matches, so children such as
		// "AnnotationLabel" are not taken for annotations.
		foreach(Transform T in transforms)
		{
            if(T.gameObject.name.Equals("Annotation"))
			{
				SavedAnnotation sa = new SavedAnnotation();
				sa.lines = new List<SavedLine>();
				sa.labels = new List<SavedLabel>();
				
				sa.vertex = T.GetComponent<MeshFilter>().mesh.vertices;
				
                // Only the ideal distance is stored. On load it becomes both ideal and minimum,
                // and twice it becomes the maximum, so 3 loads as min 3, ideal 3, max 6.
                sa.distanceFactor = ((T.gameObject.GetComponent("SelectableObject") as SelectableObject).idealObservationDistance);
		
				// Reads the AnnotationPlaque with no check; every annotation built by the load has
				// one.
				if(T.gameObject.GetComponent<AnnotationPlaque>().anchor != null)
				{
					sa.anchorID = T.gameObject.GetComponent<AnnotationPlaque>().anchor.GetUniqueID();
				}
				else
				{
					sa.anchorID = string.Empty;
				}

				saveState.data.annotations.Add(sa);
				
				//PEGA TODOS OS FILHOS DELE ----> ONDE SÃO OS LINE RENDERERS E AS POSIÇÕES DE CADA PONTO PARA DESENHAR A LINHA			
				foreach(AnnotationLineRenderer A in T.GetComponentsInChildren(typeof(AnnotationLineRenderer), true))
				{
                    // Only strokes are collected here. The "ReferenceLine" renderer is read
                    // separately below.
                    if(A.gameObject.name == "line")
                    {						
						SavedLine sl = new SavedLine();
                        sl.positions = A.GetPositions();
						sl.color = A.material.color;
						sl.width = A.width;
						sl.layer = A.gameObject.layer;
						sa.lines.Add(sl);
					}
				}
				
				foreach(Transform child in T.gameObject.GetComponentsInChildren(typeof(Transform), true))
				{
					if(child.name.Equals("Center"))
					{
						sa.centerPosition = child.position;
						sa.centerRotation = child.rotation;
					}
					else if(child.name.Equals("AnnotationLabel"))
					{
						SavedLabel sl = new SavedLabel();
						
						// Takes its values from a descendant named "Label". If there are several,
						// the last one wins, and if there is none the label is saved with default
						// values.
						foreach(Transform t in child.GetComponentsInChildren(typeof(Transform), true))
						{
							if(t.gameObject.name.Equals("Label"))
							{
								sl.color = t.GetComponent<UILabel>().color;
								sl.text = t.GetComponent<UILabel>().text;
                                sl.position = t.position;
                                sl.localScale = t.localScale;
                                sl.rotation = t.rotation;
							}
						}
						
						sa.labels.Add(sl);
						
					}
					else if(child.name.Equals("ReferenceLine"))
					{
                        // Only the first two points of the reference line are stored.
                        sa.referenceVertex1 = child.gameObject.GetComponent<AnnotationLineRenderer>().GetPositions()[0];
                        sa.referenceVertex2 = child.gameObject.GetComponent<AnnotationLineRenderer>().GetPositions()[1];
					}
				}
				
			}	
		}
		
		// Writing the file is left to SaveStateManipulator, using the given path and file name.
		SaveStateManipulator.PersistSaveState(path, fileName, saveState);
	}
}
