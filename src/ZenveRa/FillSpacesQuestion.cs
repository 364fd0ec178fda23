using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveRa
{
    /// <summary>
    /// A text with spaces to fill, each written "___"; answers holds what goes in each. The answer
    /// area has a numbered input for each space. The score is the share of spaces filled right,
    /// regardless of case and of the blanks around a word.
    /// </summary>
    [Serializable]
    public class FillSpacesQuestion : Question
    {
        public const string Space = "___";

        public List<string> answers = new List<string>();

        [XmlIgnore]
        public List<string> response = new List<string>();

        public override void ConfigureHtmlElements(PowerUI.WorldUI ui)
        {
            int spaces = text.Split(new string[] { Space }, StringSplitOptions.None).Length - 1;
            string html = string.Empty;

            for (int i = 0; i < spaces; ++i)
                html += "<div class=\"contentText\" style=\"font-size:16px;\">" + (i + 1) + ". <input/></div>";

            PowerUI.Element answersElem = ui.document.getElementById("Answers");
            answersElem.innerHTML = html;

            List<PowerUI.Element> inputs = answersElem.getElementsByTagName("input");
            for (int i = 0; i < inputs.Count && i < response.Count; ++i)
                inputs[i].value = response[i];
        }

        public override float EvaluateResponse(PowerUI.WorldUI ui)
        {
            base.EvaluateResponse(ui);
            response = new List<string>();

            foreach (PowerUI.Element space in ui.document.getElementById("Answers").getElementsByTagName("input"))
                response.Add(space.value);

            int right = 0;
            for (int i = 0; i < answers.Count && i < response.Count; ++i)
            {
                if (string.Equals(response[i].Trim(), answers[i].Trim(), StringComparison.OrdinalIgnoreCase))
                    ++right;
            }

            return answers.Count == 0 ? 0f : (float)right / answers.Count;
        }

        public override void SaveResponse(string quizzID, float score)
        {
            AnalyticsManager.OnQizzQuestionResponseFillSpaces(quizzID, id, response, score, responseTime, leftApplication);
        }
    }
}
