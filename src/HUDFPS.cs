using UnityEngine;
 
/// <summary>
/// Writes the average FPS to the GUIText every updateInterval seconds. It persists across scenes
/// with a single instance, like HUDDebugger.
/// </summary>
public class HUDFPS : MonoBehaviour 
{
    private float accum   = 0; // FPS accumulated over the interval
    private int frames  = 0; // Frames drawn over the interval
    private float timeleft;  // Left time for current interval
    private string currentFPS = string.Empty;

    private GUIText myText;
    
    public float updateInterval = 0.5F;
 
    void Start()
    {
        if (GameObject.Find("HUDFPSobj") == null)
        {
            DontDestroyOnLoad(gameObject);
            timeleft = updateInterval;
            gameObject.name = "HUDFPSobj";
            myText = gameObject.GetComponent<GUIText>();
        }
        else
        {
            Destroy(gameObject);
        } 
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds instant FPS scaled by timeScale, so a paused game (timeScale 0) reads 0 FPS.
        // Example: a 0.02 s frame at timeScale 1 adds 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
 
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            string format = System.String.Format("{0:F2} FPS",fps);
            currentFPS = format;

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;

            // myText is only assigned on the surviving instance, and a missing GUIText component
            // throws here.
            myText.text = currentFPS;
        }
    }
}
