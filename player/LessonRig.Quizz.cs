// The quiz scene's part of the rig: the "QuizzManager" object with its view (the question and
// results pages, shown over the message panel's blocker) and the quiz button that opens a quiz
// file through the file dialog.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		/// <summary>Builds the quiz manager and its button; returns the manager.</summary>
		public static ZenveRa.QuizzManager BuildQuizz()
		{
			GameObject go = new GameObject("QuizzManager");
			ZenveRa.QuizzManager manager = go.AddComponent<ZenveRa.QuizzManager>();
			manager.quizzView = go.AddComponent<ZenveRa.QuizzHtmlHelper>();
			manager.quizzView.questionHtml = Page("htmls/quizz/Question");
			manager.quizzView.resultsHtml = Page("htmls/quizz/Results");

			GameObject button = Sprite("QuizzBtn", UIWidget.Pivot.Center, 990f, 600f, 50f, 50f);
			button.AddComponent<ButtonCallQuizzManager>();
			button.AddComponent<BoxCollider>();
			return manager;
		}
	}
}
