/*
 * Renders quiz questions and results as full-screen PowerUI HTML pages. DisplayQuestion and
 * DisplayResults both run SetupFullScreenMessage, which tears down any previous page and builds a
 * backdrop plus the page from an HTML asset. It then waits frames for layout and runs a callback
 * that wires the buttons. Button clicks pass each element's action attribute to
 * QuizzManager.ExecuteUniqueAction, and LateUpdate runs a per-question countdown that triggers
 * AnswerQuestion at zero. QuizzManager reads answers from the same page through GetWorldUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenveRa
{
    public class QuizzHtmlHelper : MonoBehaviour
    {
        /// <summary>
        /// Serializable record of a message with its display time, width limit and an
        /// input-blocking flag.
        /// </summary>
        [System.Serializable]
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

        public List<MessageHandler> messageQueue = new List<MessageHandler>();
        public TextAsset questionHtml;
        public TextAsset resultsHtml;
        private PowerUI.WorldUI myUI; 
        private PowerUI.WorldUI secondaryUI;
        private float xpto;
        private string lastLabel;
        private int lastWidth;
        private int lastHeight;
        private GameObject menu;
        private GameObject menuBack;
        private GameObject menuBackBlock;
        private float zDisplacement = 0.5f;
        private bool fullScreen;
        /// <summary>
        /// Seconds left on the current question; a negative value means no countdown is running.
        /// </summary>
        private float timeTillDestroy = -1f;
        private QuizzManager manager;

        /// <summary>
        /// Finds the panel, backdrop and blocker by reference name and the QuizzManager by
        /// GameObject name; all of them must exist when this Awake runs.
        /// </summary>
        void Awake()
        {
            menu = ReferenceManager.GetReference("MessageHtmlPanel");
            menuBack = ReferenceManager.GetReference("MessageHtmlBackground");
            menuBackBlock = ReferenceManager.GetReference("MessageHtmlBackgroundBlocker");
            manager = GameObject.Find("QuizzManager").GetComponent<QuizzManager>();
        }

        /// <summary>
        /// The countdown is set at once but starts ticking in LateUpdate only once the new page
        /// exists; the question's quiz also records the real start time.
        /// </summary>
        public void DisplayQuestion(Question question)
        {
            StartCoroutine(SetupFullScreenMessage(questionHtml, () => {
                                            
                ConfigureQuestionHtml(question);



            }));
            timeTillDestroy = question.timeLimit;

            question.owner.whenStartedLastQuestion = Time.realtimeSinceStartup;
        }

        public void DisplayResults(Quizz quizz)
        {
            StartCoroutine(SetupFullScreenMessage(resultsHtml, () => {
                                            
                ConfigureResultsHtml(quizz);
                                                                    
                                              
            }));
            // Results pages have no countdown.
            timeTillDestroy = -1f;
        }
            
        IEnumerator SetupFullScreenMessage(TextAsset htmlMessage, System.Action afterLoad)
        {
            // An existing page is destroyed first, and one frame is yielded before the new page is
            // built.
            if (myUI != null && myUI.gameObject != null)
            {
                Destroy(myUI.gameObject);
                myUI = null;
                if (secondaryUI != null && secondaryUI.gameObject != null)
                    Destroy(secondaryUI.gameObject);
                menu.SetActive(false);
                menuBack.SetActive(true);
                yield return null;
            }
                
            fullScreen = true;
            menuBack.SetActive(false);
            menuBackBlock.SetActive(true);

            CreateSecondaryUI();

            myUI = new PowerUI.WorldUI("QuizzHtml", 0, 0);
            myUI.SetOrigin(0.5f, 0.5f);
            myUI.transform.parent = transform;
            myUI.document.body.innerHTML = htmlMessage.text;


            // Pairs of frames are yielded between loading the HTML, sizing the page, updating the
            // blocker anchor and placing the page.
            yield return null;
            yield return null;
            // The resolution is half the screen height on both axes, and the page covers two
            // thirds of the screen. For example, 1920×1080 gives a 540×540 resolution and 1280×720
            // dimensions.
            myUI.SetResolution(Screen.height / 2, Screen.height / 2);
            myUI.SetDimensions(Screen.width * 2 / 3, Screen.height * 2 / 3);

            yield return null;
            yield return null;
            menuBackBlock.GetComponent<UIAnchor>().ForceUpdate();
            menu.SetActive(true);
            yield return null;
            yield return null;

            myUI.Layer = LayerMask.NameToLayer("2D GUI");
            // The page sits twice zDisplacement in front of the blocker, ahead of the backdrop
            // that CreateSecondaryUI places at one zDisplacement.
            myUI.transform.position = menuBackBlock.transform.position - menuBackBlock.transform.forward * zDisplacement * 2.0f;

            // afterLoad runs only after the page has been built, so the configure methods can find
            // its elements.
            afterLoad();
        }

        private void ConfigureQuestionHtml(Question question)
        {
            myUI.document.getElementById("AnswerButton").OnMouseUp += MouseUp;
            myUI.document.getElementById("NextButton").OnMouseUp += MouseUp;
            myUI.document.getElementById("PreviousButton").OnMouseUp += MouseUp;
            myUI.document.getElementById("Quit").OnMouseUp += MouseUp;

            // Without a hint, the AskHint element is removed from the page instead of being wired.
            if (question.hint != null && question.hint.Length > 0)
                myUI.document.getElementById("AskHint").OnMouseUp += MouseUp;
            else
                myUI.document.getElementById("AskHint").parentNode.removeChild(myUI.document.getElementById("AskHint"));

            // The question fills in its own elements first, then the shared ones.
            question.ConfigureHtmlElements(myUI);
            question.ConfigureCommonHtmlElements(myUI);
        }

        public void ShowHint(Question question)
        {
            myUI.document.getElementById("AskHint").innerHTML = question.hint;
        }

        private void ConfigureResultsHtml(Quizz quizz)
        {
            myUI.document.getElementById("CloseButton").OnMouseUp += MouseUp;
            quizz.ShowResults(myUI);
        }

        public static string EvaluateImagesOnHtml(string originalString)
        {
            string newStr = originalString;
            foreach (Match match in Regex.Matches(newStr, @"<img>.*?</img>"))
            {
                string image = match.ToString().Replace("<img>", string.Empty).Replace("</img>", string.Empty);

                ImageCache.Add(image, QuizzManager.ReadImage(image));

                newStr = newStr.Replace("<img>" + image + "</img>", "<img src='cache://" + image + "' />");
            }

            return newStr;
        }

        /// <summary>
        /// Removes the oldest message; an empty queue is left unchanged.
        /// </summary>
        private void PopQueue()
        {
            if (messageQueue.Count == 0)
                return;
            
            messageQueue.RemoveAt(0);
        }

        /// <summary>
        /// Builds a screen-sized overlay page one zDisplacement in front of the blocker, behind the
        /// main page.
        /// </summary>
        private void CreateSecondaryUI()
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
        /// Ticks only while a page exists and the countdown is not negative. The time shown is
        /// truncated, so 9.7 displays 9. A timeLimit of zero answers the question on the first
        /// tick.
        /// </summary>
        void LateUpdate()
        {
            if (myUI == null || myUI.gameObject == null)
                return;

            if (timeTillDestroy < 0f)
                return;

            timeTillDestroy -= Time.deltaTime;

            myUI.document.getElementById("TimeLeft").innerHTML = "Tempo restante: " + (int)timeTillDestroy;

            // At zero, the answer is submitted through the manager, which shows the next question
            // or the results and so resets or clears the countdown. Otherwise the page is kept in
            // front of the current backdrop.
            if (timeTillDestroy <= 0f)
                manager.ExecuteUniqueAction("AnswerQuestion");
            else if (!fullScreen)
                myUI.transform.position = menuBack.transform.position - menuBack.transform.forward * zDisplacement;
            else
                myUI.transform.position = menuBackBlock.transform.position - menuBackBlock.transform.forward * zDisplacement * 2.0f;

        }

        public void DoneWithMessage()
        {
            timeTillDestroy = -1f;
        }

        /// <summary>
        /// Unlike GetWorldUI, this returns null once the page's GameObject has been destroyed.
        /// </summary>
        public PowerUI.WorldUI GetMessage()
        {
            if (myUI == null || myUI.gameObject == null)
                return null;

            return myUI;
        }

        /// <summary>
        /// The clicked element's action attribute is the command string passed to
        /// ExecuteUniqueAction.
        /// </summary>
        private void MouseUp(PowerUI.UIEvent myEvent)
        {
            manager.ExecuteUniqueAction(myEvent.target["action"]);
        }

        public PowerUI.WorldUI GetWorldUI()
        {
            return myUI;
        }

        /// <summary>
        /// Expects an open page, since myUI is used without a null check; it also removes the
        /// backdrop and hides the blocker.
        /// </summary>
        public void CloseWindow()
        {
            Destroy(myUI.gameObject);
            myUI = null;

            if (secondaryUI != null && secondaryUI.gameObject != null)
                Destroy(secondaryUI.gameObject);
            menuBackBlock.SetActive(false);
        }
    }
}
