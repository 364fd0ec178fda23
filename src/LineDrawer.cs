/*
 * Draws a straight polyline through the positions of the references array with a LineRenderer. It
 * can also place a text anchor object at the start, end or midpoint of the first segment. Start
 * finds or adds the renderer, picks world or local space, prepares the material and applies size,
 * colour, material and points. It then schedules InnerUpdate every 0.03 s. In the editor, Update
 * also refreshes every frame. Both refresh paths go through UpdatePoints, while appliedMaterial
 * and counter carry texture state between refreshes. At least two references are required; with
 * fewer, drawing is skipped and a message is logged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineDrawer : MonoBehaviour 
{
	protected LineRenderer lineDraw;
	/// <summary>
	/// Read by CheckOrigim. At its default of false, the renderer uses world space, which matches
	/// the world positions TreatPoints writes.
	/// </summary>
	protected bool isLocal;

	/// <summary>
	/// Placement modes for treatText; Free leaves the anchor where it is. Inside this class the
	/// nested name hides UnityEngine.TextAnchor.
	/// </summary>
	public enum TextAnchor
	{
		Middle, Start, End, Free
	}

	public GameObject[] references;

	[Header ("Line Properties")]
	public Material lineMaterial;
	public float lineSize = 0.05f;

	public float pannerSpeed = 0.02f;
	/// <summary>
	/// Widens the end of the line relative to its start. For example, lineSize 0.05 with
	/// growthFactor 0.5 gives an end width of 0.075.
	/// </summary>
	public float growthFactor = 0f;
	public float tilingFactor = 40f;

	[Space(20)]
	public Color initialColor = Color.white;
	public Color endColor = Color.white;

	[Space (22)]
	public bool animate = true;

	[Header ("Text Anchor")]
	public TextAnchor textPosition;
	public GameObject textAnchor;
	public bool stretch = false;


	protected float counter;
	protected Material appliedMaterial;


	[ContextMenu("Reload")]
	private void Reload()
	{
		GetLR ();
		CheckOrigim ();
		PrepareMaterial ();
		TreatSize ();
		TreatColor ();
		TreatMaterial ();
		TreatPoints ();

		if (textAnchor != null)
		{
			treatText ();
		}
	}

	void Start()
	{
		GetLR ();

		// Setup needs at least two points, because treatText, TreatMaterial and the gizmos index
		// references[0] and references[1].
		if (references.Length > 1) 
		{
			if (lineDraw.enabled) 
			{
				CheckOrigim ();
				PrepareMaterial ();
				TreatSize ();
				TreatColor ();
				TreatMaterial ();
				TreatPoints ();

				if (textAnchor != null)
				{
					treatText ();
				}
			}
		} 
		else
		{
			Debug.Log ("Not enough references to draw a line");
		}
		// Scheduled by method name even when there are too few references, so InnerUpdate repeats
		// the length check itself. Renaming InnerUpdate would stop the repeats without any compile
		// error.
		InvokeRepeating ("InnerUpdate", 0, 0.03f);
	}

	protected void treatText()
	{
		// Middle, Start and End only use the first two references, so with three or more points
		// the anchor ignores the rest of the line.
		switch (textPosition)
		{
		case TextAnchor.Middle:
			Vector3 middlePoint = CreateMiddlePoint (references [0].transform.position, references [1].transform.position);
			textAnchor.transform.position = middlePoint;
			break;
		case TextAnchor.End:
			textAnchor.transform.position = references [1].transform.position;
			break;
		case TextAnchor.Start:
			textAnchor.transform.position = references [0].transform.position;
			break;
		case TextAnchor.Free:
			break;
		}
	}

	protected void InnerUpdate()
	{
		if (references.Length > 1) 
		{
			if (lineDraw.enabled) 
			{
				UpdatePoints ();
			}
		}
	}

	void Update()
	{
		// Only when this check passes does Update refresh every frame; otherwise refreshing is
		// left to the 0.03 s InnerUpdate timer.
		if(XApplication.isEditor)
		{
			if (references.Length > 1) 
			{
				if (lineDraw.enabled) 
				{
					UpdatePoints ();
				}
			}
		}
	}

	protected void UpdatePoints()
	{
		TreatSize ();
		TreatPoints ();
		TreatMaterial ();
		TreatColor ();

		if (textAnchor != null)
		{
			treatText ();
		}
	}

	protected void GetLR()
	{
		// Reuses an existing LineRenderer, so rerunning setup through Reload never stacks extra
		// renderers.
		if (!GetComponent<LineRenderer> ()) 
		{
			lineDraw = gameObject.AddComponent<LineRenderer> ();
		}
		else
		{
			lineDraw = gameObject.GetComponent<LineRenderer> ();
		}
	}

	protected void CheckOrigim()
	{
		if (isLocal) 
		{
			lineDraw.useWorldSpace = false;
		}
		else
		{
			lineDraw.useWorldSpace = true;
		}
	}

	/// <summary>
	/// With lineMaterial set, only a new Material built from it is edited, so scrolling and tiling
	/// do not touch lineMaterial itself. Without it, a default additive shader material is assigned
	/// and TreatMaterial does nothing.
	/// </summary>
	protected void PrepareMaterial()
	{
		if (lineMaterial != null) 
		{  
			appliedMaterial = CopyMaterial (lineMaterial);	
		} 
		else
		{
			lineDraw.material = new Material (Shader.Find ("Particles/Additive"));
			lineDraw.SetColors(initialColor, endColor);
		}
	}

	protected void TreatMaterial()
	{
		if (lineMaterial != null)
		{  
			if (appliedMaterial == null)
			{
				appliedMaterial = CopyMaterial (lineMaterial);
			}

			if (appliedMaterial.mainTexture != null && !stretch) 
			{
				// Tiling follows the distance between the first two references only, not the full
				// polyline length.
				appliedMaterial.mainTextureScale = new Vector2 (Vector3.Distance (references[0].transform.position, references[1].transform.position) * tilingFactor, 1);
			}

			if (animate) 
			{
				appliedMaterial.mainTextureOffset = new Vector2 (counter, 0);
				counter-=pannerSpeed;

				// counter only decreases, so this keeps the offset inside (-1, 1) by taking the
				// remainder. C# % keeps the dividend's sign, so -1.01 becomes -0.01.
				if (counter >= 1 || counter <= -1) 
				{
					counter = counter % 1;
				}			
			}

			lineDraw.material = appliedMaterial;
		}
	}

	protected void TreatSize()
	{
		// Start width is lineSize and end width is scaled by (1 + growthFactor).
		lineDraw.SetWidth (lineSize, lineSize * (1 + growthFactor));
	}

	protected void TreatPoints()
	{
		// One vertex per reference, in array order, each taken from the reference's current world
		// position.
		lineDraw.SetVertexCount (references.Length);
		for (int i = 0; i < references.Length; i++) 
		{
			lineDraw.SetPosition (i, references[i].transform.position);
		}
	}

	protected void TreatColor()
	{
		lineDraw.SetColors (initialColor, endColor);
	}

	protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2)
	{
		return new Vector3 ((p1.x + p2.x)/2,(p1.y + p2.y)/2,(p1.z + p2.z)/2);
	}

	protected Material CopyMaterial(Material original)
	{

		return new Material (original);
	}
		
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		// Only the first segment is drawn as a line, but every reference gets a sphere.
		Gizmos.DrawLine (references[0].transform.position, references[1].transform.position);
		foreach (GameObject item in references) 
		{
			Gizmos.DrawWireSphere (item.transform.position, 0.012f);
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine (references[0].transform.position, references[1].transform.position);
		foreach (GameObject item in references) 
		{
			Gizmos.DrawWireSphere (item.transform.position, 0.012f);
		}
	}

	/// <summary>
	/// Only stores the colours; they reach the renderer at the next UpdatePoints through
	/// TreatColor.
	/// </summary>
	public void SetColor(Color ic, Color ec)
	{
		initialColor = ic;
		endColor = ec;
	}

	/// <summary>
	/// Only stores the width; it reaches the renderer at the next UpdatePoints through TreatSize.
	/// </summary>
	public void SetSize(float s)
	{
		lineSize = s;
	}
}
