/*
 * Shows short HTML messages on screen through PowerUI WorldUI objects placed just in front of
 * scene panels. A message is either a toast sized to its text or a full-screen page with a dark
 * overlay behind it. The ShowMessage overloads fill in defaults and go through SetMessage, which
 * replaces whatever is showing. QueueMessage shows its message at once only when no countdown is
 * running; otherwise it appends the message to a first-in, first-out list. While a UI exists,
 * LateUpdate counts timeTillDestroy down each frame and keeps the UI in position. When the count
 * reaches zero it tears everything down, restores the panels and the keyboard, and shows the next
 * queued message.
 */
using UnityEngine;
using System.Collections;
using PowerUI;
using System;
using System.Collections.Generic;

public class MessageHtmlHelper : MonoBehaviour
{
    public TextAsset messageHtml;
    /// <summary>
    /// Distance along the panel's negative forward axis at which the UIs sit; the overlay uses it
    /// once and the full-screen page twice, so the page ends up in front of the overlay.
    /// </summary>
    float zDisplacement = 0.5f;
    PowerUI.WorldUI myUI;
    PowerUI.WorldUI secondaryUI;
    string lastLabel;
    int lastWidth;
    int lastHeight;
    /// <summary>
    /// Seconds left for the current message, or -1 when idle; AddToQueue treats any negative value
    /// as "nothing showing".
    /// </summary>
    float timeTillDestroy = -1;
    float defaultTime = 3.0f;
    float defaultMaxSize = 0.65f;
    String myCurrMessage = String.Empty;
    /// <summary>
    /// Fraction of screen width the toast may use, clamped by SetMessage to the range 0.2 to 1.
    /// </summary>
    float myCurrMaxX = 1;
    GameObject menu;
    GameObject menuBack;
    GameObject menuBackBlock;
    bool currBlockInput;
    bool fullScreen;
    Coroutine fullScreenRoutine;
    /// <summary>
    /// Pending messages in arrival order; PopQueue always takes index 0.
    /// </summary>
    public List<MessageHandler> messageQueue = new List<MessageHandler>();

    /// <summary>
    /// Holds the four arguments of a message request so it can be queued and replayed later. Being
    /// Serializable lets Unity show the public queue in the inspector.
    /// </summary>
    [Serializable]
    public class MessageHandler
    {
        public string message;
        public float time;
        public float xMax;
        public bool blockInput;

        public MessageHandler(string message, float time, float xMax, bool blockInput)
        {
            this.message = message;
            this.time = time;
            this.xMax = xMax;
            this.blockInput = blockInput;
        }
    }

    /// <summary>
    /// Every other method assumes these three scene objects were found under these reference keys.
    /// </summary>
    void Awake()
    {
        menu = ReferenceManager.GetReference("MessageHtmlPanel");
        menuBack = ReferenceManager.GetReference("MessageHtmlBackground");
        menuBackBlock = ReferenceManager.GetReference("MessageHtmlBackgroundBlocker");
    }

    public void ShowMessage(String message)
    {
        ShowMessage(message, defaultTime, defaultMaxSize, false);
    }
    public void ShowMessage(String message, float time)
    {
        ShowMessage(message, time, defaultMaxSize, false);
    }

    public void ShowMessage(String message, float time, float xMax)
    {
        ShowMessage(message, time, xMax, false);
    }

    public void ShowMessage(String message, float time, bool blockInput)
    {
        ShowMessage(message, time, defaultMaxSize, blockInput);
    }

    /// <summary>
    /// Time is in seconds, because LateUpdate subtracts Time.deltaTime from it.
    /// </summary>
    public void ShowMessage(String message, float time, float xMax, bool blockInput)
    {
        SetMessage(new MessageHandler(message, time, xMax, blockInput));
    }

    public void QueueMessage(String message, float time, float xMax, bool blockInput)
    {
        AddToQueue(new MessageHandler(message, time, xMax, blockInput));
    }

    void SetMessage(MessageHandler message)
    {
        // myUI is not cleared here, and Destroy only takes effect at the end of the frame. So the
        // teardown branch of SetupMessageInHtml still runs: it hides the panel and waits a frame
        // before building the new UI.
        if (myUI != null && myUI.gameObject != null)
        {
            Destroy(myUI.gameObject);
            if (secondaryUI != null && secondaryUI.gameObject != null)
            {
                Destroy(secondaryUI.gameObject);
            }
            
        }

        myCurrMessage = message.message;
        myCurrMaxX = message.xMax;
        // For example, 1.5 becomes 1 and 0.1 becomes 0.2.
        if (myCurrMaxX > 1) { myCurrMaxX = 1; }
        if (myCurrMaxX < 0.2f) { myCurrMaxX = 0.2f; }
        currBlockInput = message.blockInput;
        // Stopping by string only affects coroutines that were started by string, which is why the
        // matching start below also uses the name. The full-screen routine is tracked through its
        // handle instead.
        StopCoroutine("SetupMessageInHtml");
        if (fullScreenRoutine != null) { StopCoroutine(fullScreenRoutine); fullScreenRoutine = null; }
        StartCoroutine("SetupMessageInHtml");
        // The countdown begins at once, so the frames spent building the UI come out of the
        // display time.
        timeTillDestroy = message.time;
    }

    /// <summary>
    /// Skips the queue and the width clamp. The optional handler receives the finished WorldUI
    /// through SendMessage once layout has run.
    /// </summary>
    public void ShowFullScreenHtmlMessage(TextAsset htmlMessage, float time, GameObject handler=null, string handleMethod="")
    {
        StopCoroutine("SetupMessageInHtml");
        if (fullScreenRoutine != null) { StopCoroutine(fullScreenRoutine); }
        fullScreenRoutine = StartCoroutine(SetupFullScreenMessage(htmlMessage, handler, handleMethod));
        timeTillDestroy = time;
    }

    IEnumerator SetupFullScreenMessage(TextAsset htmlMessage, GameObject handler=null, string handleMethod="")
    {

        if (myUI != null && myUI.gameObject != null)
        {
            Destroy(myUI.gameObject);
            myUI = null;
            if (secondaryUI != null && secondaryUI.gameObject != null)
            {
                Destroy(secondaryUI.gameObject);
            }
            menu.SetActive(false);
            menuBack.SetActive(true);
            yield return null;
        }
        fullScreen = true;
        menuBack.SetActive(false);
        menuBackBlock.SetActive(true);
        CreateSecondaryUI();
        // The keyboard stays off until LateUpdate's teardown turns it back on.
        KeyboardManager.Instance.gameObject.SetActive(false);
        myUI = new PowerUI.WorldUI("MessageHtml", 0, 0);
        myUI.SetOrigin(0.5f, 0.5f);
        myUI.transform.parent = transform;
        myUI.document.body.innerHTML = htmlMessage.text;

        yield return null;
        yield return null;
        
        // Resolution is half the screen height on both axes; at 1080 that gives 540.
        myUI.SetResolution(Screen.height / 2, Screen.height / 2);
        myUI.SetDimensions(Screen.width, Screen.height);

        yield return null;
        yield return null;
        if (handler!= null)
        {
            // DontRequireReceiver means a handler without the named method is silently skipped.
            handler.SendMessage(handleMethod, myUI, SendMessageOptions.DontRequireReceiver);
        }
        menuBackBlock.GetComponent<UIAnchor>().ForceUpdate();
        menu.SetActive(true);

        yield return null;
        yield return null;

        myUI.Layer = LayerMask.NameToLayer("2D GUI");
        myUI.transform.position = menuBackBlock.transform.position - menuBackBlock.transform.forward * zDisplacement * 2; 
    }

    void AddToQueue(MessageHandler message)
    {
        // The countdown is negative only when idle; otherwise the message waits at the end of the
        // list.
        if (timeTillDestroy < 0) { SetMessage(message); }
        else { messageQueue.Add(message); }
    }

    void PopQueue()
    {
        if (messageQueue.Count == 0) { return; }
        // SetMessage restarts the countdown, so later entries wait for this one to expire.
        SetMessage(messageQueue[0]);
        messageQueue.RemoveAt(0);
    }

    IEnumerator SetupMessageInHtml()
    {
        if (myUI != null && myUI.gameObject != null)
        {
            Destroy(myUI.gameObject);
            myUI = null;
            if (secondaryUI != null && secondaryUI.gameObject != null)
            {
                Destroy(secondaryUI.gameObject);
            }
            menu.SetActive(false);
            menuBack.SetActive(true);
            yield return null;
        }
        
        // A blocking message adds the blocker panel and the dimming overlay behind the text.
        if (currBlockInput)
        {
            menuBackBlock.SetActive(true);
            CreateSecondaryUI();
                       
        }
        else
        {
            menuBackBlock.SetActive(false);
        }
        fullScreen = false;

        myUI = new PowerUI.WorldUI("MessageHtml", 0, 0);
        myUI.SetOrigin(0.5f, 1.0f);
        myUI.transform.parent = transform;
        myUI.document.body.innerHTML = messageHtml.text;

        yield return null;
        yield return null;
        // The messageHtml document must contain an element with id "message".
        var content = myUI.document.getElementById("message");
        
        if (currBlockInput)
        {
            // Blocking messages get an "Ok" block and a lighter color scheme. The overlay's
            // renderer is given render queue 3200.
            content.innerHTML = myCurrMessage + "<br/><br/><div style='padding:5px; background-color:#088d4c; color:#ffffff; width:25%;'>Ok</div>";
            myUI.document.body.style.backgroundColor = "#ebefff";
            content.style.color = "#2F6496";
            secondaryUI.gameObject.GetComponentInChildren<Renderer>().material.renderQueue = 3200;
        }
        else
        {
            content.innerHTML = myCurrMessage;
            myUI.document.body.style.backgroundColor = "#088d4c ";
            content.style.color = "#ffffff";
        }

        myUI.SetResolution(Screen.height / 2, Screen.height / 2);
        // The first layout pass uses the allowed width, for example 1920 × 0.65 = 1248 pixels.
        myUI.SetDimensions((int)(Screen.width * myCurrMaxX), Screen.height);

        yield return null;
        yield return null;
        
        // The UI is then shrunk to the measured content. For example, a content height of 100 with
        // 5 pixels of padding top and bottom gives 100 + 5 + 5 + 4 = 114.
        int width = content.style.Computed.PixelWidth;
        int height = content.style.Computed.ContentHeight + content.style.Computed.PaddingTop + content.style.Computed.PaddingBottom+4;

        myUI.SetDimensions(width, height);
        // The background panel is stretched to the same size as a fraction of the screen, for
        // example 1248 / 1920 = 0.65 wide.
        menuBack.GetComponent<UIStretch>().relativeSize = new Vector2((float)width / Screen.width, (float)height / Screen.height);
        menuBack.GetComponent<UIStretch>().ForceUpdate();

        yield return null;
        yield return null;

        menu.SetActive(true);

        myUI.Layer = LayerMask.NameToLayer("2D GUI");
        myUI.transform.position = menuBack.transform.position - menuBack.transform.forward * zDisplacement;
    }

    /// <summary>
    /// Builds a screen-sized translucent black page one displacement step in front of the blocker
    /// panel.
    /// </summary>
    void CreateSecondaryUI()
    {
        secondaryUI = new PowerUI.WorldUI("MessageHtml", 0, 0);
        secondaryUI.SetOrigin(0.5f, 0.5f);
        secondaryUI.transform.parent = transform;
        secondaryUI.transform.position = menuBackBlock.transform.position - menuBackBlock.transform.forward * zDisplacement;

        secondaryUI.document.body.innerHTML = "<div style='width:100%; height:100%; background-color:#000000cc;'></div>";

        secondaryUI.SetResolution(Screen.height / 2, Screen.height / 2);
        secondaryUI.SetDimensions(Screen.width, Screen.height);
        secondaryUI.Layer = LayerMask.NameToLayer("2D GUI");
    }

    /// <summary>
    /// May return a UI that has already been destroyed, because teardown does not clear this field.
    /// </summary>
    public WorldUI GetSecondaryUI()
    {
        return secondaryUI;
    }

    void LateUpdate()
    {
        if (myUI == null || myUI.gameObject == null)
        {
            return;
        }

        timeTillDestroy -= Time.deltaTime;
        
        // At 60 frames per second, a 3-second message lasts about 180 frames.
        if (timeTillDestroy <= 0)
        {
            timeTillDestroy = -1;
            Destroy(myUI.gameObject);
            if (secondaryUI != null && secondaryUI.gameObject!= null)
            {
                Destroy(secondaryUI.gameObject);
            }
            myUI = null;
            menu.SetActive(false);
            menuBack.SetActive(true);
            // Runs for every message, not only full-screen ones.
            KeyboardManager.Instance.gameObject.SetActive(true);
            PopQueue();
        }
        else
        {
            // The UI follows its panel every frame, so a moving panel carries the message with it.
            if (!fullScreen)
            {
                myUI.transform.position = menuBack.transform.position - menuBack.transform.forward * zDisplacement;
            }
            else
            {
                myUI.transform.position = menuBackBlock.transform.position - menuBackBlock.transform.forward * zDisplacement*2;
            }
        }
    }

    /// <summary>
    /// The next LateUpdate pushes the value further below zero, which triggers teardown and shows
    /// the next queued message. This has no effect when no UI exists.
    /// </summary>
    public void DoneWithMessage()
    {
        timeTillDestroy = -1;
    }

    /// <summary>
    /// Unity's null check on the GameObject also catches a UI that has already been destroyed.
    /// </summary>
    public PowerUI.WorldUI GetMessage()
    {
        if(myUI == null || myUI.gameObject == null)
        {
            return null;
        }

        return myUI;
    }
}
