/*
 * Draws a curved line with a LineRenderer as a quadratic Bezier that starts at this object's
 * position, bends toward B and ends at C. Start finds or adds the renderer, builds the
 * TrianglePoints holder and prepares the material. Update then reapplies width, colours and
 * texture scrolling each frame and regenerates the vertices from the triangle. The triangle is the
 * shared state: UpdatePoints, TreatMaterial's tiling and debugLine all read it. Start must run
 * before Update, because lineDraw and triangle are only created there, and the Reload context menu
 * entry simply reruns Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawArcLine : MonoBehaviour
{
	protected LineRenderer lineDraw;
	protected TrianglePoints triangle;

	public Transform B;
	public Transform C;

	[Header ("Line Properties")]
	public Material lineMaterial;

	/// <summary>
	/// Number of curve segments. TreatPoints writes pointCount + 1 vertices, so the default 20
	/// gives 21 vertices, with A at index 0.
	/// </summary>
	protected int pointCount = 20;
	public float radius = 0.45f; 
	public float tilingFactor = 40f;

	public float lineSize = 0.05f;
	public float pannerSpeed = 0.02f;

	[Space(20)]
	public Color initialColor = Color.white;
	public Color endColor = Color.white;

	[Space (22)]
	public bool animate;
	public bool stretch = true;

	[Header ("Text Anchor")]
	public GameObject textAnchor;

	GameObject myDummy;
	protected Material appliedMaterial;
	protected float counter;


	[ContextMenu("Reload")]
	private void Reload()
	{
		Start ();
	}

	void Start()
	{
		if (B != null && C != null) 
		{
			triangle = new TrianglePoints ();

			GetLR ();

			// Empties the line here. Vertices are only written by TreatPoints, which runs in
			// Update, so nothing is drawn until the first Update.
			lineDraw.SetVertexCount (0);

			// With the renderer disabled, material setup is skipped. TreatMaterial still creates
			// the copy lazily once the renderer is enabled and Update runs.
			if (lineDraw.enabled) 
			{
				PrepareMaterial ();
				TreatMaterial ();
				TreatTriangle ();
			}
		} 
		else
		{
			Debug.Log ("One of the required points ( B or C) is missing");
		}
	}

	void Update()
	{
		if (B != null && C != null) 
		{
			if (lineDraw.enabled) 
			{
				TreatSize ();
				TreatColor ();
				TreatMaterial ();
				UpdatePoints ();
			}
		}
	}

	public void debugLine ()
	{
		Debug.DrawLine (triangle.A, triangle.B, Color.red);
		Debug.DrawLine (triangle.B, triangle.C, Color.green);
		Debug.DrawLine (triangle.C, triangle.A, Color.blue);
	}

	public void UpdatePoints()
	{
		TreatTriangle ();
		TreatPoints ();
	}

	public void TreatPoints()
	{
		lineDraw.SetVertexCount (pointCount + 1);
		lineDraw.SetPosition (0, triangle.A);

		for (int i = 1; i <= pointCount; i++) 
		{
			// Spreads t evenly over (0, 1]. With pointCount 20, i = 1 gives 0.05 and i = 20 gives
			// 1.0, so the last vertex lands exactly on C. Index 0 is set directly because t = 0
			// returns A.
			float ratio = (1.0f / eXtendsConvert.ToFloat(pointCount)) * i;

			Vector3 lPt02 = Bezier.Calculate (triangle.A, triangle.B, triangle.C, ratio);
			lineDraw.SetPosition (i, lPt02);
		}
	}


	public void TreatTriangle()
	{
		// A is this transform's position, so the curve always starts here. B acts as the control
		// point and is not passed through, and C is the end point.
		triangle.SetPoints (transform.position, B.position, C.position);
		triangle.CalculateDistances ();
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

	protected void GetLR()
	{
		// Reuses an existing LineRenderer, so rerunning Start through Reload never stacks extra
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





	protected void PrepareMaterial()
	{
		// With lineMaterial set, only a new Material built from it is edited, so texture scale and
		// offset changes do not touch lineMaterial itself. Without it, a default additive shader
		// material is assigned directly, and TreatMaterial then leaves the material alone.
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

			// When not stretching, the texture repeats in proportion to the B to C distance rather
			// than the arc length. For example, 0.5 units with tilingFactor 40 gives a scale of 20
			// along the line.
			if (appliedMaterial.mainTexture != null && !stretch) 
			{
				appliedMaterial.mainTextureScale = new Vector2 (Vector3.Distance (triangle.B, triangle.C) * tilingFactor, 1);
			}

			if (animate) 
			{
				// The offset is applied before counter moves, and counter drops by pannerSpeed on
				// every call. Scroll speed is therefore per frame: 0.02 per Update at the default.
				appliedMaterial.mainTextureOffset = new Vector2 (counter, 0);
				counter-=pannerSpeed;

				if (counter >= 1) 
				{
					counter = counter % 1;
				}			
			}

			lineDraw.material = appliedMaterial;
		}
	}

	protected void TreatSize()
	{
		lineDraw.SetWidth (lineSize, lineSize);
	}

	/// <summary>
	/// Shows the triangle of this object, B and C in cyan with small spheres at each corner. It
	/// reads B and C directly, so both must be assigned.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine (transform.position ,B.position);

		Gizmos.DrawLine (B.position ,C.position);

		Gizmos.DrawLine (transform.position ,C.position);

		Gizmos.DrawWireSphere (transform.position, 0.03f);
		Gizmos.DrawWireSphere (B.position, 0.03f);
		Gizmos.DrawWireSphere (C.position, 0.03f);
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine (transform.position ,B.position);

		Gizmos.DrawLine (B.position ,C.position);

		Gizmos.DrawLine (transform.position ,C.position);

		Gizmos.DrawWireSphere (transform.position, 0.03f);
		Gizmos.DrawWireSphere (B.position, 0.03f);
		Gizmos.DrawWireSphere (C.position, 0.03f);
	}

}
