using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveRa
{
    /// <summary>
    /// A question of a quiz. The answer area and the score come from its kind (the subclasses); a
    /// question of no kind has none and scores 0.
    /// </summary>
    [Serializable]
    public class Question
    {
        public string id;
        public string text;
        public string hint;
        /// <summary>Seconds to answer; negative means no limit (0 answers at once).</summary>
        public float timeLimit = -1f;

        [XmlIgnore]
        public Quizz owner;
        [XmlIgnore]
        public bool leftApplication;
        /// <summary>Seconds from showing the question to its last evaluation.</summary>
        [XmlIgnore]
        public float responseTime;

        /// <summary>
        /// Reads the answer from the page and returns its score, from 0 to 1. It may run several
        /// times (answering, next and previous all evaluate); the last answer is kept.
        /// </summary>
        public virtual float EvaluateResponse(PowerUI.WorldUI ui)
        {
            responseTime = Time.realtimeSinceStartup - owner.whenStartedLastQuestion;
            return 0f;
        }

        /// <summary>Builds the answer area ("Answers") of the question page.</summary>
        public virtual void ConfigureHtmlElements(PowerUI.WorldUI ui)
        {
        }

        /// <summary>The question's number and its text, with its images.</summary>
        public virtual void ConfigureCommonHtmlElements(PowerUI.WorldUI ui)
        {
            ui.document.getElementById("QuestionNumber").innerHTML = "Question " + (owner.questions.IndexOf(this) + 1) + " / " + owner.questions.Count;
            ui.document.getElementById("QuestionText").innerHTML = QuizzHtmlHelper.EvaluateImagesOnHtml(text);
        }

        /// <summary>Records the last answer with its score in the analytics' quiz data.</summary>
        public virtual void SaveResponse(string quizzID, float score)
        {
        }

        /// <summary>
        /// Fills "Answers" with a div an option, the chosen ones marked ("●"); a click on an option
        /// goes to clicked, with the option as its target.
        /// </summary>
        protected static void ShowOptions(PowerUI.WorldUI ui, List<string> options, Predicate<int> chosen, PowerUI.EventHandler clicked)
        {
            string html = string.Empty;
            for (int i = 0; i < options.Count; ++i)
                html += "<div class=\"contentText\" style=\"font-size:16px;\"><span></span>" + options[i] + "</div>";

            PowerUI.Element answers = ui.document.getElementById("Answers");
            answers.innerHTML = html;

            List<PowerUI.Element> elements = answers.children;
            for (int i = 0; i < elements.Count; ++i)
            {
                MarkOption(elements[i], chosen(i));
                elements[i].OnMouseUp += clicked;
            }
        }

        protected static void MarkOption(PowerUI.Element option, bool chosen)
        {
            option["chosen"] = chosen ? "chosen" : null;
            option.firstChild.innerHTML = chosen ? "● " : "○ ";
        }

        /// <summary>Which options of "Answers" are chosen, in order.</summary>
        protected static List<bool> ChosenOptions(PowerUI.WorldUI ui)
        {
            List<bool> chosen = new List<bool>();
            foreach (PowerUI.Element option in ui.document.getElementById("Answers").children)
                chosen.Add(option["chosen"] != null);
            return chosen;
        }
    }
}
