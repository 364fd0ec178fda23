/*
 * Runs a quiz loaded from XML. LoadBtn opens a file browser, OpenFileCallback reads and
 * deserializes the chosen file, and StartQuizz prepares per-question state and shows the first
 * question through QuizzHtmlHelper. Commands from the HTML page arrive as strings in
 * ExecuteUniqueAction, which scores answers, moves between questions, shows results, closes the
 * quiz or jumps to a scene step. currentQuestion, answeredQuestions and currentQuizz.results share
 * one index and must be set by StartQuizz before any command arrives. Static helpers find quiz
 * files and images under quizzPath and convert quizzes to and from XML.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace ZenveRa
{
    public class QuizzManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Start; ExecuteUniqueActionStatically relies on it, so a static call made before
        /// Start fails.
        /// </summary>
        public static QuizzManager Instance;
        public QuizzHtmlHelper quizzView;
        public Quizz currentQuizz;
        public int currentQuestion;
        /// <summary>
        /// One flag per question, set to true once AnswerQuestion has scored that question;
        /// PreviousQuestion and NextQuestion store a score without setting the flag.
        /// </summary>
        private bool[] answeredQuestions;

        public static string quizzPath = Application.persistentDataPath + "/Quizz/";

        void Start()
        {
            Instance = this;
        }

        /// <summary>
        /// The quiz needs at least one question, because the first one is displayed by index.
        /// Unless questionsInOrder is set, the list is shuffled in place before owners are
        /// assigned, and results start as zeros, one per question.
        /// </summary>
        public void StartQuizz(Quizz quizz)
        {
            currentQuizz = quizz;

            if (!currentQuizz.questionsInOrder)
                Shuffle(currentQuizz.questions);

            foreach(Question q in currentQuizz.questions)
                q.owner = currentQuizz;

            currentQuestion = 0;
            answeredQuestions = new bool[currentQuizz.questions.Count];
            currentQuizz.results = eXtendsArray.ToList<float>(new float[currentQuizz.questions.Count]);
            quizzView.DisplayQuestion(currentQuizz.questions[currentQuestion]);
        }

        /// <summary>
        /// Creates the quiz folder if it does not exist yet.
        /// </summary>
        public static void WriteQuizz(string filename, string contents)
        {
            if (!Directory.Exists(quizzPath))
                Directory.CreateDirectory(quizzPath);
        }

        public static string ReadQuizz(string filePath)
        {
            StreamReader sr = File.OpenText(filePath);
            string retorno = sr.ReadToEnd();
            sr.Close();
            return retorno;
        }

        /// <summary>
        /// Starts from an empty texture; LoadImage resizes it to the decoded image read from
        /// quizzPath plus the file name.
        /// </summary>
        public static Texture2D ReadImage(string filename)
        {
            Texture2D texScreenshot = new Texture2D(0, 0, TextureFormat.RGB24, false);


            texScreenshot.LoadImage(XFile.ReadAllBytes(quizzPath + filename));

            return texScreenshot;
        }

        public Question GetCurrentQuestion()
        {
            return currentQuizz.questions[currentQuestion];
        }

        /// <summary>
        /// The extra types let the serializer read the derived question classes stored in the
        /// questions list. With XmlResolver set to null, no external resources are fetched while
        /// reading.
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            Type[] extratypes = { typeof(OneAnswerQuestion), typeof(MultipleAnswerQuestion), typeof(FillSpacesQuestion) };

            XmlSerializer serializer = new XmlSerializer(typeof(T), extratypes);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

            return (T)serializer.Deserialize(reader);
        }

        public static string Serialize<T>(T thing)
        {
            Type[] extratypes = { typeof(OneAnswerQuestion), typeof(MultipleAnswerQuestion), typeof(FillSpacesQuestion) };

            // Uses the runtime type of thing, so a derived object keeps its own fields; thing must
            // not be null.
            XmlSerializer serializer = new XmlSerializer(thing.GetType(), extratypes);
            StringWriter textWriter = new StringWriter();

            serializer.Serialize(textWriter, thing);
            return textWriter.ToString();
        }

        /// <summary>
        /// Each check is a separate if on the exact string, except SceneStep, which matches a
        /// prefix; an unknown action does nothing.
        /// </summary>
        public void ExecuteUniqueAction(string action)
        {
            if (action == "AnswerQuestion")
            {
                currentQuizz.results[currentQuestion] = currentQuizz.questions[currentQuestion].EvaluateResponse(quizzView.GetWorldUI());
                Debug.Log("Resultado: " + currentQuizz.results[currentQuestion]);
                answeredQuestions[currentQuestion] = true;

                // The scan starts at the first question, not the current one, and stops at the
                // earliest unanswered one. For example, flags [true, false, true] send the quiz to
                // question 1. When every question is answered, the results are saved, shown and
                // reported.
                int i = 0;

                for (i = 0; i < currentQuizz.questions.Count; ++i)
                {
                    if (!answeredQuestions[i])
                        break;
                }

                if (i >= currentQuizz.questions.Count)
                {
                    currentQuizz.SaveResults();
                    quizzView.DisplayResults(currentQuizz);
                    AnalyticsManager.SendQizzDataToServer(currentQuizz.uniqueID);
                }
                else
                {
                    currentQuestion = i;
                    quizzView.DisplayQuestion(currentQuizz.questions[i]);
                }
            }
            if (action == "CloseQuizz")
            {
                quizzView.CloseWindow();
                FileBrowser.ShowSaveFileDialog(FileBrowser.BaseFolder(), null, new FileBrowser.SaveFileCallback(SaveFileCallback), new FileBrowser.CancelCallback(CancelCallback), new FileBrowser.FileBlockHtml(FileBlockHtml), new FileBrowser.FileDetailHtml(FileDetailHtml), true);
            }
            if (action == "PreviousQuestion")
            {
                currentQuizz.results[currentQuestion] = currentQuizz.questions[currentQuestion].EvaluateResponse(quizzView.GetWorldUI());
                // Stores the current score, then moves back with wraparound: in a five-question
                // quiz, going back from 0 leads to 4.
                if ((--currentQuestion) < 0)
                    currentQuestion = currentQuizz.questions.Count - 1;
                quizzView.DisplayQuestion(currentQuizz.questions[currentQuestion]);
            }
            if (action == "NextQuestion")
            {
                currentQuizz.results[currentQuestion] = currentQuizz.questions[currentQuestion].EvaluateResponse(quizzView.GetWorldUI());
                // Moves forward with wraparound: from the last question it returns to 0.
                if ((++currentQuestion) > currentQuizz.questions.Count - 1)
                    currentQuestion = 0;
                quizzView.DisplayQuestion(currentQuizz.questions[currentQuestion]);
            }
            if (action.StartsWith("SceneStep:"))
            {
                // Expects "SceneStep:<scene>:<step>"; for example, "SceneStep:Lab:Intro" loads
                // scene Lab with step Intro. If the step part is missing, data[1] throws.
                string[] data = action.Replace("SceneStep:", string.Empty).Split(':');

                GameObject sceneInitialStepSelector = new GameObject("SceneInitialStepSelector");
                StartSceneAtParticularStep scenePart = sceneInitialStepSelector.AddComponent<StartSceneAtParticularStep>();
                scenePart.stepName = data[1];
                scenePart.scene = data[0];

                // DontDestroyOnLoad keeps the selector object alive through the scene load that
                // follows.
                DontDestroyOnLoad(sceneInitialStepSelector);

                StartCoroutine(AsyncLoadingLevel(data[0]));
            }
            if (action == "AskHint")
            {
                quizzView.ShowHint(currentQuizz.questions[currentQuestion]);
            }
        }

        AsyncOperation async;
        /// <summary>
        /// Waits two frames, then loads the level asynchronously and keeps the operation in async.
        /// </summary>
        IEnumerator AsyncLoadingLevel(int level)
        {
            yield return null;
            yield return null;
            async = Application.LoadLevelAsync(level);
            yield return async;
        }

        IEnumerator AsyncLoadingLevel(string level)
        {
            yield return null;
            yield return null;
            async = Application.LoadLevelAsync(level);
            yield return async;
        }

        public static void ExecuteUniqueActionStatically(string uniqueAction)
        {
            Instance.ExecuteUniqueAction(uniqueAction);
        }

        /// <summary>
        /// Called with true when the application regains focus; the current question is then
        /// flagged as having been left.
        /// </summary>
        void OnApplicationFocus(bool focusStatus)
        {
            if (currentQuizz == null || currentQuizz.questions.Count <= 0)
                return;

            if (focusStatus)
                currentQuizz.questions[currentQuestion].leftApplication = true;
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle: for each n counting down from the end, Random.Range(0, n
        /// + 1) picks an index from 0 to n to swap with n, because the int overload excludes the
        /// upper bound. Lists of zero or one item stay unchanged.
        /// </summary>
        public void Shuffle<T>(List<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Browses xml files in the base folder plus the scene name's Quizz subfolder.
        /// </summary>
        public void LoadBtn()
        {
            FileBrowser.ShowOpenFileDialog(FileBrowser.BaseFolder() + Application.loadedLevelName + "/Quizz/", new string[] { "xml" }, new FileBrowser.OpenFileCallback(OpenFileCallback), new FileBrowser.CancelCallback(CancelCallback), new FileBrowser.FileBlockHtml(FileBlockHtml), new FileBrowser.FileDetailHtml(FileDetailHtml), true);
        }

        private void OpenFileCallback(string filePath)
        {
            string xmlContents = QuizzManager.ReadQuizz(filePath);
            
            Quizz quizz = QuizzManager.Deserialize<Quizz>(xmlContents);

            StartQuizz(quizz);
        }

        private void SaveFileCallback(string filePath)
        {
            Debug.Log(filePath);
        }

        private void CancelCallback()
        {
        }

        /// <summary>
        /// Builds one file tile from a template. The index is the ID with "file" removed, and tiles
        /// fill columns of four: for example, file7 gets top (7 % 4) × 25 = 75 and left (7 / 4) ×
        /// half the screen height. The ID must parse as a short.
        /// </summary>
        private string FileBlockHtml(FileLoadInformation fileInfo)
        {
            string retorno = ((TextAsset)Resources.Load("FileBrowser/LoadHtmlFilePrefab")).text;
            int ind = short.Parse(fileInfo.ID.Replace("file",string.Empty));
            int top = (ind % 4) * 25;
            float imgBoxSize = (Screen.height * 0.5f);
            int left = (ind / 4) * (int)imgBoxSize;

            retorno = retorno.Replace("#ID#", fileInfo.ID);
            retorno = eXtendsString.Replace(retorno, "#TOP#", top);
            retorno = eXtendsString.Replace(retorno, "#LEFT#", left);

            retorno = retorno.Replace("#DATE#", fileInfo.date);
            retorno = retorno.Replace("#FILENAME#", fileInfo.name);

            retorno = retorno.Replace("#CLASSTKN#", LanguageManager.GetMessage("CLASS"));

            // Folders show their own preview image; files show the default one.
            if (fileInfo.isFolder)
                retorno = retorno.Replace("#PREVIMG#", fileInfo.imagePath);
            else
            {
                retorno = retorno.Replace("#PREVIMG#", "ExtraHtml/images/DefaultFilePrev.png");
            }

            //Correção de aspectro
            float imgAux = 80f * fileInfo.aspectCorrection;
            // The preview height is 80 scaled by aspectCorrection and centred within 100; a
            // correction of 0.5 gives height 40 and top 30.
            float imgTop = (100.0f - imgAux) * 0.5f;

            retorno = retorno.Replace("#PREVIMGH#", ""+imgAux);
            retorno = retorno.Replace("#PREVIMGT#", ""+imgTop);
            return retorno;
        }

        /// <summary>
        /// For xml files, the whole quiz is read and deserialized just to show its question count.
        /// </summary>
        private string FileDetailHtml(FileLoadInformation fileInfo)
        {
            string retorno = string.Empty;

            retorno += "<div class=\"contentTitle\" style=\"left:5%; padding:1em;\">Arquivo selecionado:</div>";
            retorno += "<div id=\"SelectedFileName\" class=\"contentText\" style=\"left:5%;\" >" + fileInfo.name + "</div>";

            if (fileInfo.path.EndsWith(".xml"))
            {
                string xmlContents = QuizzManager.ReadQuizz(fileInfo.path);
                Quizz quizz = QuizzManager.Deserialize<Quizz>(xmlContents);
                retorno += "<div class=\"contentText\" style=\"left:5%;\" >Quantidade de questões: <span id=\"SelectedFileAnnotationCount\" style=\"color:#3b77ab;\">" + quizz.questions.Count + "</span></div>";
            }

            return retorno;
        }
    }
}
