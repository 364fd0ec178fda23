/*
 * Draws a small on-screen debug box with the input phase, pointer count, position and a message
 * tied to the last input change, plus an optional second box for two free-form messages. The
 * messages are static so any code can set them, and non-empty inspector defaults overwrite them in
 * Start. Only the first copy to start stays across scene loads under a fixed object name; later
 * copies destroy themselves. Update reads the mouse on platforms other than Android and iPhone and
 * reads touches on those two.
 */
using UnityEngine;

public class HUDDebugger : MonoBehaviour
{
    private string firstTouchPhase = "Not Pressed";
    private int numberOfTouches;
    private string currentMessage = string.Empty;
    private Vector3 firstTouchPosition;
    private TouchPhase currentPhase;
    public static string onPressDownMessage = null;
    public static string onPressUpMessage;
    public static string onMoveMessage;
    public static string genericMessage1;
    public static string genericMessage2;
    public string defaultOnPressDownMessage;
    public string defaultOnPressUpMessage;
    public string defaultMoveMessage;
    public string defaultGenericMessage1;
    public string defaultGenericMessage2;

    void Start()
    {
        // Empty defaults leave any value that other code has already set.
        if (!defaultMoveMessage.Equals(string.Empty))
            onMoveMessage = defaultMoveMessage;

        if (!defaultOnPressDownMessage.Equals(string.Empty))
            onPressDownMessage = defaultOnPressDownMessage;

        if (!defaultOnPressUpMessage.Equals(string.Empty))
            onPressUpMessage = defaultOnPressUpMessage;

        if (!defaultGenericMessage1.Equals(string.Empty))
            genericMessage1 = defaultGenericMessage1;

        if (!defaultGenericMessage2.Equals(string.Empty))
            genericMessage2 = defaultGenericMessage2;

        // The fixed name marks the surviving copy, so a copy loaded with a later scene finds it
        // and removes itself.
        if (GameObject.Find("HUDDebuggerobj") == null)
        {
            DontDestroyOnLoad(gameObject);
            gameObject.name = "HUDDebuggerobj";
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // The count covers only the left and right mouse buttons held this frame.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            numberOfTouches = 0;

            if (Input.GetMouseButton(0)) numberOfTouches++;
            if (Input.GetMouseButton(1)) numberOfTouches++;

            // If both buttons go down in the same frame, the left one sets the phase text.
            if (Input.GetMouseButtonDown(0))
            {
                firstTouchPhase = "Mouse Left Button Down";

                if (onPressDownMessage != null)
                {
                    print(string.Empty + onPressDownMessage);
                    currentMessage = onPressDownMessage;
                }
            }
            else if (Input.GetMouseButtonDown(1))
            {
                firstTouchPhase = "Mouse Right Button Down";

                if (onPressDownMessage != null)
                {
                    print(string.Empty + onPressDownMessage);
                    currentMessage = onPressDownMessage;
                } 
            }

            // The release message is shown on every frame with neither button held, not only on
            // the frame of release.
            if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
            {
                firstTouchPhase = "Not Pressed";

                if (onPressUpMessage != null)
                {
                    print(string.Empty + onPressUpMessage);
                    currentMessage = onPressUpMessage;
                }
            }

            firstTouchPosition = Input.mousePosition;

        }
        else
        {
            numberOfTouches = Input.touchCount;

            // Messages change only when the first touch's phase differs from the last frame;
            // Stationary and Canceled update the phase text but show no message.
            if (numberOfTouches > 0)
            {
                if (Input.touches[0].phase != currentPhase)
                {
                    if (Input.touches[0].phase == TouchPhase.Began)
                    {
                        print(string.Empty + onPressDownMessage);
                        currentMessage = onPressDownMessage;
                    }
                    else if (Input.touches[0].phase == TouchPhase.Moved)
                    {
                        print(string.Empty + onMoveMessage);
                        currentMessage = onMoveMessage;
                    }
                    else if (Input.touches[0].phase == TouchPhase.Ended)
                    {
                        print(string.Empty + onPressUpMessage);
                        currentMessage = onPressUpMessage;
                    }
                }

                currentPhase = Input.touches[0].phase;

                numberOfTouches = Input.touchCount;
                firstTouchPhase = string.Empty + Input.touches[0].phase;
                firstTouchPosition = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
            }
            else
            {
                firstTouchPhase = "No touches";
                firstTouchPosition = new Vector3(0, 0, 0);
            }
        }
    }

    void OnGUI()
    {
        string mess = "Phase: " + firstTouchPhase + "; Touches: " + numberOfTouches + "\nPosition: (x: " + firstTouchPosition.x + "; y: " + firstTouchPosition.y + "); " + currentMessage;

        // Both boxes are 300 by 60 and start 80 pixels right of screen centre, the first at the
        // top and the second along the bottom edge.
        GUI.Box(new Rect(Screen.width / 2 + ((2 * 30) + 20), 0, 300, 60), string.Empty);
        GUI.Label(new Rect(Screen.width / 2 + ((2 * 30) + 20), 0, 300, 60), mess);

        if (genericMessage1 != null || genericMessage2 != null)
        {
            GUI.Box(new Rect(Screen.width / 2 + ((2 * 30) + 20), Screen.height - 60, 300, 60), string.Empty);
            GUI.Label(new Rect(Screen.width / 2 + ((2 * 30) + 20), Screen.height - 60, 300, 60), (genericMessage1 != null ? genericMessage1 : string.Empty) + "\n" + (genericMessage2 != null ? genericMessage2 : string.Empty));
        }
    }
}
