using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace ZenveRa
{
    /// <summary>
    /// A quiz as its XML file holds it (the root element), with the scores QuizzManager keeps while
    /// it is taken: results[i] is the score of questions[i], from 0 to 1.
    /// </summary>
    [Serializable]
    public class Quizz
    {
        public string uniqueID;
        public bool questionsInOrder;
        public List<Question> questions = new List<Question>();

        [XmlIgnore]
        public List<float> results;
        [XmlIgnore]
        public float whenStartedLastQuestion;

        /// <summary>
        /// Records each question's last answer and score in the analytics, once every question is
        /// answered.
        /// </summary>
        public void SaveResults()
        {
            for (int i = 0; i < questions.Count; ++i)
                questions[i].SaveResponse(uniqueID, results[i]);
        }

        /// <summary>
        /// Fills the results page's "Results" element: each question's score, then the total
        /// (the sum of the scores out of the number of questions).
        /// </summary>
        public void ShowResults(PowerUI.WorldUI ui)
        {
            string html = string.Empty;
            float total = 0f;

            for (int i = 0; i < questions.Count; ++i)
            {
                html += "<div class=\"contentText\" style=\"font-size:16px;\">Question " + (i + 1) + ": " + Mathf.RoundToInt(results[i] * 100f) + "%</div>";
                total += results[i];
            }

            html += "<div class=\"contentTitle\" style=\"font-size:24px;\">Total: " + total.ToString("0.##", CultureInfo.InvariantCulture) + " / " + questions.Count + "</div>";
            ui.document.getElementById("Results").innerHTML = html;
        }
    }
}
