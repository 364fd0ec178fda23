using UnityEngine;

/// <summary>
/// Class that draws an arc denoting what is the result of a SSA triangle on a specific angle
/// </summary>
[ExecuteInEditMode]
public class AngleArcDrawing : MonoBehaviour {

    public Transform B;
    public Transform C;
    [Header("Line Properties")]
    public Material lineMaterial;
    /// <summary>
    /// Arc distance from the angle's corner, which is this object's position.
    /// </summary>
    public float radius = .45f;
    public float lineSize = .05f;
    public float pannerSpeed = .02f;
    public float tilingFactor = 40;

    [Space(20)]
    public bool squareAtAngle;

    [Space(22)]
    public Color initialColor = Color.white;
    public Color endColor = Color.white;
    public bool stretch = true;
    public bool animate;
    protected float counter;

    [Header("Text Anchor")]
    public GameObject textAnchor;

    protected float sphereSize = .007f;

    protected LineRenderer lineDraw;
    private GameObject myDummy;
    /// <summary>
    /// Corner A is this object's position; B and C are the other corners.
    /// </summary>
    protected TrianglePoints triangle;
    protected Transform A;
    protected Material appliedMaterial;


    // Use this for initialization
    [ContextMenu("Reload")]
    private void Reload()
    {
        
        PrepareMaterial();
        TreatMaterial();
        TreatTriangle();
    }
    void Start()
    {
        if (B != null && C != null)
        {
            // A hidden child is rotated around A to sample the arc's points.
            myDummy = new GameObject("RotationDummy");
            myDummy.transform.parent = transform;
            myDummy.hideFlags = HideFlags.HideInHierarchy;
            triangle = new TrianglePoints();
            GetLR();
            // Cleared until the first arc is built.
            lineDraw.SetVertexCount(0);
            if (lineDraw.enabled)
            {
                PrepareMaterial();
                TreatMaterial();
                TreatTriangle();
            }
        }
        else
        {
            Debug.Log("One of the required points ( B or C) is missing");
        }
    }

    void Update()
    {
        if (B != null && C != null)
        {
            if (lineDraw != null)
            {
                if (lineDraw.enabled)
                {
                    TreatSize();
                    TreatColor();
                    TreatMaterial();
                    UpdatePoints();
                }
                else
                {
                    Debug.Log("LineRenderer Disabled");
                }
            }
            else
            {
                Debug.Log("LineRenderer missing");
                Start();
            }
        }
        else
        {
            Debug.Log("One of the required points ( B or C) is missing");
        }
    }
    /// <summary>
    /// For accuracy issues its important that the triangle is updated every-time something happens
    /// </summary>
    public void TreatTriangle()
    {
        // The triangle is rebuilt each frame so the arc follows whenever a corner moves.
        triangle.SetPoints(transform.position, B.position,C.position);
        triangle.CalculateDistances();
    }

    /// <summary>
    /// Calculates angles and send them out according to the choice of using or not an initial square at the angle
    /// </summary>
    private void CreatePoints()
    {
        if (squareAtAngle)
        {

            // Only an angle that rounds to exactly 90 counts as right and gets a square.
            if (eXtendsConvert.ToInt32(triangle.AngleA()) > 90 || eXtendsConvert.ToInt32(triangle.AngleA()) < 90)
            {

                // About one point per degree plus two, e.g. 45 degrees gives 47 points plus the
                // closing one, 48 vertices.
                int resolution = (eXtendsConvert.ToInt32(triangle.AngleA()) + 2);
                lineDraw.SetVertexCount(resolution + 1);
                myDummy.transform.position = triangle.A + (triangle.C - triangle.A).normalized * radius;
                Vector3 axis = Vector3.Cross((triangle.C - triangle.A).normalized, (triangle.B - triangle.A).normalized).normalized;
                lineDraw.SetPosition(0, myDummy.transform.position);
                for (int i = 1; i < resolution; i++)
                {
                    // One degree for each step starting from the C side, so the steps add up to
                    // roughly the rounded angle.
                    myDummy.transform.RotateAround(triangle.A, axis, 1);
                    lineDraw.SetPosition(i, myDummy.transform.position);
                    // The anchor sits at the arc's midpoint.
                    if (i == (resolution / 2) && textAnchor != null)
                    {
                        textAnchor.transform.position = myDummy.transform.position;
                    }
                }
                // Last vertex is put exactly on the B side so rounding cannot leave a gap.
                lineDraw.SetPosition(resolution, (triangle.A + (triangle.B - triangle.A).normalized * radius));
                if (textAnchor != null)
                {
                    Vector3 v1 = (triangle.A + (triangle.B - triangle.A).normalized * radius);
                    Vector3 v2 = (triangle.A + (triangle.C - triangle.A).normalized * radius);
                    textAnchor.transform.position = triangle.A + (v1 + v2 - 2 * triangle.A) * 1.3f;
                }
            }
            else
            {
                // a right angle is drawn as a square
                int squarePoints = 5;
                Vector3 v1 = (triangle.A + (triangle.B - triangle.A).normalized * radius);
                Vector3 v2 = (triangle.A + (triangle.C - triangle.A).normalized * radius);
                lineDraw.SetVertexCount(squarePoints);
                lineDraw.SetPosition(0, triangle.A);
                lineDraw.SetPosition(1, v1);
                // Marks the square's outer corner.
                lineDraw.SetPosition(2, v1 + v2 - triangle.A);
                lineDraw.SetPosition(3, v2);
                lineDraw.SetPosition(4, triangle.A);
                if (textAnchor != null)
                {
                    textAnchor.transform.position = triangle.A + (v1 + v2 - 2 * triangle.A) * 1.3f;
                }
            }
        }
        else
        {
            int resolution = (eXtendsConvert.ToInt32(triangle.AngleA()) + 2);
            lineDraw.SetVertexCount(resolution + 1);
            myDummy.transform.position = triangle.A + (triangle.C - triangle.A).normalized * radius;
            Vector3 axis = Vector3.Cross((triangle.C - triangle.A).normalized, (triangle.B - triangle.A).normalized).normalized;
            lineDraw.SetPosition(0, myDummy.transform.position);
            for (int i = 1; i < resolution; i++)
            {
                myDummy.transform.RotateAround(triangle.A, axis, 1);
                lineDraw.SetPosition(i, myDummy.transform.position);
                if (i == (resolution / 2) && textAnchor != null)
                {
                    textAnchor.transform.position = myDummy.transform.position;
                }
            }
            lineDraw.SetPosition(resolution, (triangle.A + (triangle.B - triangle.A).normalized * radius));
        }
    }

    /// <summary>
    /// Method that reorganizes the orientation of the arc
    /// </summary>
    protected void UpdatePoints()
    {
        TreatTriangle();
        CreatePoints();
    }
    /// <summary>
    /// Method responsible for altering the lineSize according to the parameter of the inspector's panel
    /// </summary>
    protected void TreatSize()
    {
        lineDraw.SetWidth(lineSize, lineSize);
    }
    /// <summary>
    /// Method responsible for altering the line colors according to the parameters set on the inspector's panel
    /// </summary>
    protected void TreatColor()
    {
        lineDraw.SetColors(initialColor, endColor);
    }
    /// <summary>
    /// Method that gets the LineRenderer object if one exists, if not, creates one
    /// </summary>
    protected void GetLR()
    {
        if (!GetComponent<LineRenderer>())
        {
            lineDraw = gameObject.AddComponent<LineRenderer>();
        }
        else
        {
            lineDraw = gameObject.GetComponent<LineRenderer>();
        }
    }
    /// <summary>
    /// simple middle point calculator between arbitrary points p1 and p2
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2)
    {
        return new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, (p1.z + p2.z) / 2);
    }
    /// <summary>
    /// Simple material copier, used when the same material needs to be applied to a new material that
    /// can be altered locally without use of the assets
    /// </summary>
    /// <param name="original"></param>
    /// <returns></returns>
    protected Material CopyMaterial(Material original)
    {
        return new Material(original);
    }

    protected void PrepareMaterial()
    {
        if (lineMaterial != null)
        {
            appliedMaterial = CopyMaterial(lineMaterial);
        }
        else
        {
            // With no material assigned, a default additive one is made and colours come from the
            // vertices.
            lineDraw.material = new Material(Shader.Find("Particles/Additive"));
            lineDraw.SetColors(initialColor, endColor);
        }

    }
    protected void TreatMaterial()
    {
        if (lineMaterial != null)
        {
            if (appliedMaterial == null)
            {
                appliedMaterial = CopyMaterial(lineMaterial);
            }
            if (appliedMaterial.mainTexture != null && !stretch)
            {
                // Tiling follows the length of the side opposite the angle, e.g. length 0.5 times
                // 40 gives 20 repeats.
                appliedMaterial.mainTextureScale = new Vector2(Vector3.Distance(triangle.B, triangle.C) * tilingFactor, 1);
            }
            if (animate)
            {
                appliedMaterial.mainTextureOffset = new Vector2(counter, 0);
                // Offset goes back and forth within -1..1; the modulo keeps it from drifting off
                // without end.
                counter -= pannerSpeed;
                if (counter >= 1f || counter <= -1f)
                {
                    counter = counter % 1;
                }
            }
            lineDraw.material = appliedMaterial;
        }
    }
    /// <summary>
    /// Gizmos for visualizing the triangle while the GameObject is unselected on the scene view
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(.3f, .85f, .85f);
        // Needs B and C assigned, or drawing gizmos throws.
        Gizmos.DrawLine(transform.position, B.position);
        Gizmos.DrawLine(B.position, C.position);
        Gizmos.DrawLine(transform.position, C.position);
        Gizmos.DrawWireSphere(transform.position, sphereSize);
        Gizmos.DrawWireSphere(B.position, sphereSize);
        Gizmos.DrawWireSphere(C.position, sphereSize);
    }
    /// <summary>
    /// Gizmos for visualizing the triangle when the GameObject is selected on the scene view
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        //Dashes
        Gizmos.DrawLine(transform.position, B.position);
        Gizmos.DrawLine(B.position, C.position);
        Gizmos.DrawLine(transform.position, C.position);
        Gizmos.color = new Color(.3f, .85f, .85f);
        //Spheres
        Gizmos.DrawWireSphere(transform.position, sphereSize);
        Gizmos.color = new Color(.85f, .3f, .85f);
        Gizmos.DrawWireSphere(B.position, sphereSize);
        Gizmos.color = new Color(.85f, .85f, .3f);
        Gizmos.DrawWireSphere(C.position, sphereSize);
    }
}
