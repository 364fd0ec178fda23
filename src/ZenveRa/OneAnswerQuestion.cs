/*
 * A single-choice question: its options are drawn through the base ShowOptions, a click leaves
 * only the clicked option chosen, and evaluation reads the choice back from the page and scores 1
 * when it equals correctIndex, else 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveRa
{
    /// <summary>Options of which one is right: choosing another takes the choice back.</summary>
    [Serializable]
    public class OneAnswerQuestion : Question
    {
        public List<string> options = new List<string>();
        public int correctIndex;

        /// <summary>The chosen option; -1 for none.</summary>
        [XmlIgnore]
        public int response = -1;

        public override void ConfigureHtmlElements(PowerUI.WorldUI ui)
        {
            ShowOptions(ui, options, i => i == response, OptionClicked);
        }

        private void OptionClicked(PowerUI.UIEvent myEvent)
        {
            // Clicking marks the target chosen and every sibling option unchosen.
            foreach (PowerUI.Element option in myEvent.target.parentNode.children)
                MarkOption(option, option == myEvent.target);
        }

        public override float EvaluateResponse(PowerUI.WorldUI ui)
        {
            base.EvaluateResponse(ui);
            // IndexOf(true) turns chosen flags into an index: [false, true, false] gives 1, and
            // none chosen gives -1.
            response = ChosenOptions(ui).IndexOf(true);
            return response == correctIndex ? 1f : 0f;
        }

        public override void SaveResponse(string quizzID, float score)
        {
            AnalyticsManager.OnQizzQuestionResponseSingle(quizzID, id, response, score, responseTime, leftApplication);
        }
    }
}
