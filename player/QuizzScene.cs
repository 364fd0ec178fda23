// The quiz scene: the lesson rig with the quiz manager and its button (LessonRig.Quizz.cs), a
// blank board that its one step ("indexTut", how a quiz is taken) selects, and its
// UniqueLessonManager. The quiz button lists the quizzes of <base folder>/Quizz/Quizz/.
using UnityEngine;

namespace Player
{
	public static class QuizzScene
	{
		public const string Name = "Quizz";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject board = LessonRig.Selectable("Quadro", sceneObjects, Vector3.zero, new Vector3(1.6f, 1f, 0.1f));

			QuizzSceneUniqueManager lesson = LessonRig.Manager<QuizzSceneUniqueManager>();
			lesson.quizzManager = LessonRig.BuildQuizz();
			lesson.stepsSetup.Add(LessonRig.Step("indexTut", board, new GameObject[] { board.gameObject }));
		}
	}
}
