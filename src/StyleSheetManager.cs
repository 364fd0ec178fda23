/*
 * Moves through rows of selectable items with the arrow keys or four on-screen arrow buttons, then
 * snaps the camera to the chosen item. Navigation methods change only the row or the row's current
 * item and raise isSnapping. The next Update passes the current target to the camera and clears
 * the flag. Awake finds the camera and builds the styles and arrow layout once; OnGUI draws the
 * arrows and the current row's description.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StyleSheetManager : MonoBehaviour
{
    protected GameObject mainCamera;
    protected StyleSheetCameraBehaviour cameraCart;
    [Header("Interface Resources")]
    public Texture[] directionals;
    [Header("Rows")]
    public StyleSheetContentType[] contentTypes;
    [HideInInspector]
    public int row;

    /// <summary>
    /// Raised by all four navigation methods, so the camera snaps once, in the following Update,
    /// rather than inside OnGUI or the key handler.
    /// </summary>
    protected bool isSnapping;

    /// <summary>
    /// Pixel layout values computed once in prepareGUI; they do not follow later changes of screen
    /// size.
    /// </summary>
    protected float screenReference;
    protected float directionalAnchorX;
    protected float directionalAnchorY;
    protected float arrowSizeX;
    protected float arrowSizeY;
    protected float upArrowX;
    protected float upArrowY;
    protected float downarrowX;
    protected float downArrowY;
    protected float rightArrowX;
    protected float rightArrowY;
    protected float leftArrowX;
    protected float leftArrowY;

    protected GUIStyle buttonStyle;
    protected GUIStyle boxStyle;

    void Awake()
    {
        Initialize();
    }

    protected void Initialize()
    {
        GetCamera();
        prepareGUI();
    }

    void Update()
    {
        FocusObject();
        CheckHotkeys();
    }

    protected void CheckHotkeys()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            CallPrevious();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            CallNext();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            PreviousRow();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            NextRow();
        }
    }

    protected void prepareStyle()
    {
        buttonStyle = new GUIStyle();
        buttonStyle.name = "StyleSheetButton";
        buttonStyle.normal.background = Resources.Load("t_Editor_StylesheetButtonStyle") as Texture2D;
        buttonStyle.active.background = Resources.Load("t_Editor_StylesheetButtonStyleActive") as Texture2D;
        
        // The same 10/10/20/10 offsets serve as the box's margin, background border and padding.
        RectOffset boxOffset = new RectOffset(10, 10, 20, 10);             

        boxStyle = new GUIStyle();
        boxStyle.name = "StyleSheetBox";
        boxStyle.normal.background = Resources.Load("t_Editor_StylesheetBox") as Texture2D;
        boxStyle.normal.textColor = Color.white;
        boxStyle.onNormal.textColor = Color.white;
        boxStyle.margin = boxOffset;
        boxStyle.border = boxOffset;
        boxStyle.padding = boxOffset;
        boxStyle.wordWrap = true;
    }


    protected void prepareGUI()
    {
        prepareStyle();

        // Screen.width / 32 is integer division. For a 1920x1080 screen the unit is 60 and the
        // anchor is (1590, 774), so arrows are 102 pixels square: up at (1710, 774), down at
        // (1710, 978), left at (1611, 876) and right at (1809, 876).
        screenReference     = Screen.width / 32;
        directionalAnchorX  = Screen.width / 32 * 26.5f;
        directionalAnchorY  = Screen.height / 18 * 12.9f;
        arrowSizeX          = screenReference * 1.7f;
        arrowSizeY          = screenReference * 1.7f;
        upArrowX            = directionalAnchorX    + screenReference * 2;
        upArrowY            = directionalAnchorY    + screenReference * 0;
        downarrowX          = directionalAnchorX    + screenReference * 2;
        downArrowY          = directionalAnchorY    + screenReference * 3.4f;
        leftArrowX          = directionalAnchorX    + screenReference * 0.35f;
        leftArrowY          = directionalAnchorY    + screenReference * 1.7f;
        rightArrowX         = directionalAnchorX    + screenReference * 3.65f;
        rightArrowY         = directionalAnchorY    + screenReference * 1.7f;
    }

    protected void GetCamera()
    {
        mainCamera = GameObject.Find("Main Camera");
        // Requires a GameObject named Main Camera that carries a StyleSheetCameraBehaviour.
        cameraCart = mainCamera.GetComponent<StyleSheetCameraBehaviour>();
    }


    protected void FocusObject()
    {
        if (isSnapping)
        {
            cameraCart.SnapToSelectableObject(currentTarget());
            isSnapping = false;
        }        
    }

    protected SelectableObject currentTarget()
    {
        // Indexes the row's content with currentItem, so contentTypes must not be empty and that
        // index must be in range for the row.
        return contentTypes[row].content[contentTypes[row].currentItem];
    }

    protected void CallNext()
    {
        contentTypes[row].Next();
        isSnapping = true;
    }

    protected void CallPrevious()
    {
        contentTypes[row].Previous();
        isSnapping = true;
    }

    protected void NextRow()
    {
        // Rows wrap around: with three rows, NextRow from row 2 goes to 0, and PreviousRow from
        // row 0 goes to 2.
        row++;
        if(row >= contentTypes.Length)
        {
            row = 0;
        }
        isSnapping = true;
    }

    protected void PreviousRow()
    {
        row--;
        if(row < 0)
        {
            row = contentTypes.Length - 1;            
        }
        isSnapping = true;
    }

    void OnGUI()
    {
        Directional();
        Description();
    }

    
    public void Directional()
    {
        // directionals must hold at least four textures, indexed in the order up, down, left,
        // right for these buttons.
        if (GUI.Button(new Rect(upArrowX, upArrowY, arrowSizeX, arrowSizeY), directionals[0], buttonStyle)) { NextRow(); Debug.Log("subiu || " + row + " - " + contentTypes[row].currentItem ); Debug.Log(currentTarget().name); };
        if (GUI.Button(new Rect(downarrowX, downArrowY, arrowSizeX, arrowSizeY), directionals[1], buttonStyle)) { PreviousRow(); Debug.Log("desceu || " + row + " - " + contentTypes[row].currentItem ); Debug.Log(currentTarget().name); };
        if (GUI.Button(new Rect(leftArrowX, leftArrowY, arrowSizeX, arrowSizeY), directionals[2], buttonStyle)) { CallPrevious(); Debug.Log("esquerda || " + row + " - " + contentTypes[row].currentItem ); Debug.Log(currentTarget().name); };
        if (GUI.Button(new Rect(rightArrowX, rightArrowY, arrowSizeX, arrowSizeY), directionals[3], buttonStyle)) { CallNext(); Debug.Log("direita || " + row + " - " + contentTypes[row].currentItem ); Debug.Log(currentTarget().name); };
    }
    
    public void Description()
    {
        // The box spans the left half of the screen, starting at the arrow anchor height and two
        // fifths of the screen tall. The small box at top left shows the row and item indices.
        GUI.Box(new Rect(0, directionalAnchorY, Screen.width / 2, Screen.height / 5 * 2), contentTypes[row].description, boxStyle);
        GUI.Box(new Rect(0, 0, 60, 30), (row + " - " + contentTypes[row].currentItem));
    }

}
