using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveRa
{
    /// <summary>
    /// Options that are each right or wrong: a click chooses or unchooses one. The score is the
    /// share of options answered right (chosen when right, left out when wrong).
    /// </summary>
    [Serializable]
    public class MultipleAnswerQuestion : Question
    {
        public List<string> options = new List<string>();
        public List<bool> correct = new List<bool>();

        [XmlIgnore]
        public List<bool> response = new List<bool>();

        public override void ConfigureHtmlElements(PowerUI.WorldUI ui)
        {
            ShowOptions(ui, options, i => i < response.Count && response[i], OptionClicked);
        }

        private void OptionClicked(PowerUI.UIEvent myEvent)
        {
            MarkOption(myEvent.target, myEvent.target["chosen"] == null);
        }

        public override float EvaluateResponse(PowerUI.WorldUI ui)
        {
            base.EvaluateResponse(ui);
            response = ChosenOptions(ui);

            int right = 0;
            for (int i = 0; i < options.Count; ++i)
            {
                if (response[i] == (i < correct.Count && correct[i]))
                    ++right;
            }

            return options.Count == 0 ? 0f : (float)right / options.Count;
        }

        public override void SaveResponse(string quizzID, float score)
        {
            AnalyticsManager.OnQizzQuestionResponseMultiple(quizzID, id, response, score, responseTime, leftApplication);
        }
    }
}
