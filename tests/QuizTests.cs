// The quiz scene, loaded directly (it stands behind the licence check): the quiz button opens the
// file dialog on the lesson's quiz folder (Quizz/Quizz/ in the data folder, where the player puts
// the shipped example), a quiz opens and is answered page by page, and its results reach the
// results page and the analytics upload; the file dialogs hand on the chosen file, or nothing.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PowerUI;
using Servers;
using UnityEngine;
using Xunit;
using ZenveRa;

namespace Tests
{
	public class QuizTests : HostTest
	{
		string Page { get { return HtmlHost.VisibleText(); } }
		string QuizFolder { get { return Path.Combine(DataFolder, "Quizz", "Quizz"); } }
		static Quizz Current { get { return QuizzManager.Instance.currentQuizz; } }

		/// <summary>The quiz scene, in the data folder as the app's start leaves it.</summary>
		void OpenScene()
		{
			Host.UseDataFolder();
			Host.Load("Quizz");
			Host.Frames(60);
		}

		/// <summary>A quiz file of one-answer questions, the first option right, each with this time limit.</summary>
		void WriteQuiz(string file, bool inOrder, int questions, float timeLimit)
		{
			Quizz quizz = new Quizz { uniqueID = file, questionsInOrder = inOrder };
			for (int i = 0; i < questions; i++)
				quizz.questions.Add(new OneAnswerQuestion { id = "q" + i, text = "Question q" + i, timeLimit = timeLimit, options = { "Yes", "No" } });
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(QuizFolder, file)));
			File.WriteAllText(Path.Combine(QuizFolder, file + ".xml"), QuizzManager.Serialize(quizz));
		}

		/// <summary>Clicks the dialog's entry that shows this name.</summary>
		void ClickEntry(string name)
		{
			Element entry = HtmlHost.Documents.SelectMany(d => d.getElementsByTagName("div")).First(e => e["action"] == "FileClicked" && e.textContent.Contains(name));
			Assert.True(Host.Click("#" + entry.id));
		}

		void OpenDialog()
		{
			Assert.True(Host.Click("QuizzBtn"));
			Host.Frames(10);
		}

		/// <summary>Opens the quiz dialog, selects the file and opens it.</summary>
		void OpenQuiz(string name)
		{
			OpenDialog();
			ClickEntry(name);
			Assert.True(Host.Click("[action=LoadButtonClicked]"));
			Host.Frames(12);
		}

		void Press(string button)
		{
			Assert.True(Host.Click("#" + button));
			Host.Frames(12);
		}

		void Choose(int option) { Assert.True(Host.Click("#Answers > div:nth-child(" + option + ")")); }

		void Fill(int space, string text)
		{
			Assert.True(Host.Click("#Answers > div:nth-child(" + space + ") input"));
			Host.Type(text);
		}

		[Fact]
		public void TheExampleAnsweredRightAndWrongScoresEachKindAndTheResultsReachTheAnalytics()
		{
			using (StandInServers servers = new StandInServers(FreePort(), FreePort(), FreePort(), null))
			{
				servers.Start();
				EngineHost.Hosts["analytics.example"] = "127.0.0.1:" + servers.AnalyticsPort;
				OpenScene();
				OpenDialog();
				// ".." goes up from the quiz folder at once; the quiz opens by the Open button in the folder entered again.
				ClickEntry("..");
				ClickEntry("..");
				Assert.DoesNotContain("Quizz/Quizz", Page);
				ClickEntry("Quizz");
				ClickEntry("Quizz");
				Host.Frames(30);
				ClickEntry("Example");
				Assert.True(Host.Click("[action=LoadButtonClicked]"));
				Host.Frames(12);

				Assert.Contains("Question 1 / 3", Page);
				Assert.Contains("How many chambers does the heart have?", Page);
				Choose(2);
				Assert.Contains("● Four", Page);
				Press("AnswerButton");

				// Arteries chosen and Nerves chosen wrongly, Veins left out wrongly: one of three right.
				Assert.Contains("Which of these carry blood?", Page);
				Choose(1);
				Choose(3);
				EngineHost.Focus(false);
				EngineHost.Focus(true);
				Press("AnswerButton");

				Assert.Contains("sends the blood to the ___, where it takes up ___.", Page);
				Fill(1, " Lungs");
				Fill(2, "water");
				Press("AnswerButton");

				string results = Page;
				foreach (string line in new[] { "Question 1: 100%", "Question 2: 33%", "Question 3: 50%", "Total: 1.83 / 3" })
					Assert.Contains(line, results);

				Assert.True(EngineHost.FramesUntil(() => { Thread.Sleep(1); return servers.Uploads.Exists(u => u.Contains("quizz")); }, 3000));
				string upload = Decoded(servers.Uploads.Find(u => u.Contains("quizz")));
				foreach (string field in new[] { "users|quizz|0|id=example", "users|quizz|0|question|0|id=chambers", "users|quizz|0|question|0|score=1", "users|quizz|0|question|0|response=1",
					"users|quizz|0|question|0|left=false", "users|quizz|0|question|1|type=Multiple", "users|quizz|0|question|1|left=true", "users|quizz|0|question|1|response|1=false",
					"users|quizz|0|question|1|response|2=true", "users|quizz|0|question|2|score=0.5", "users|quizz|0|question|2|response|0= Lungs", "users|quizz|0|question|2|response|1=water" })
					Assert.Contains(field, upload);
			}
		}

		[Fact]
		public void NextAndPreviousGoRoundKeepingTheAnswersAndAnsweringGoesToTheFirstUnanswered()
		{
			OpenScene();
			OpenQuiz("Example");
			Press("AskHint");
			Assert.Contains("Two atria and two ventricles.", Page);
			Choose(2);
			Press("NextButton");
			Assert.Contains("Question 2 / 3", Page);
			// No hint, no hint button.
			Assert.DoesNotContain("Hint", Page);
			Press("PreviousButton");
			Assert.Contains("● Four", Page);
			Press("PreviousButton");
			Assert.Contains("Question 3 / 3", Page);
			Press("AnswerButton");
			Assert.Contains("Question 1 / 3", Page);
			Press("AnswerButton");
			Assert.Contains("Question 2 / 3", Page);
			Assert.Equal(1f, Current.results[0]);
			Assert.Equal(0f, Current.results[2]);
		}

		[Fact]
		public void ATimeLimitAnswersTheQuestionAsItStandsWhenItRunsOut()
		{
			WriteQuiz("Timed", true, 2, 1f);
			OpenScene();
			OpenQuiz("Timed");
			Choose(1);
			Assert.Contains("Tempo restante: 0", Page);
			Assert.Contains("Question q0", Page);
			Host.Frames(50);
			Assert.Contains("Question q1", Page);
			Assert.Equal(1f, Current.results[0]);
			// Nothing chosen in time.
			Host.Frames(70);
			Assert.Contains("Total: 1 / 2", Page);
		}

		[Fact]
		public void AQuizLoadsInItsOrderOrShuffledAsItsFileSays()
		{
			WriteQuiz("Shuffled", false, 8, -1f);
			OpenScene();
			OpenQuiz("Example");
			Assert.Equal(new[] { "chambers", "vessels", "lungs" }, Current.questions.Select(q => q.id));
			Press("Quit");
			Press("topImage");

			UnityEngine.Random.seed = 1;
			OpenQuiz("Shuffled");
			string[] ids = Current.questions.Select(q => q.id).ToArray();
			Assert.NotEqual(Enumerable.Range(0, 8).Select(i => "q" + i), ids);
			Assert.Equal(Enumerable.Range(0, 8).Select(i => "q" + i), ids.OrderBy(id => id));
			Assert.Contains("Question " + ids[0], Page);
		}

		[Fact]
		public void TheOpenDialogListsFoldersAndQuizzesEntersAFolderAndHandsOnTheChosenFile()
		{
			WriteQuiz("More/Other", true, 1, -1f);
			OpenScene();
			OpenDialog();
			Assert.Contains("Quizz/Quizz/", Page);
			foreach (string entry in new[] { "..", "More", "Example" })
				ClickEntry(entry);
			Assert.Contains("Example", Page);
			// Two clicks in a row open a folder, or a file.
			ClickEntry("More");
			ClickEntry("More");
			Assert.Contains("Quizz/Quizz/More", Page);
			Host.Frames(30);
			ClickEntry("Other");
			Assert.Contains("Quantidade de questões: 1", Page);
			ClickEntry("Other");
			Host.Frames(12);
			Assert.Equal("More/Other", Current.uniqueID);
			Assert.False(ReferenceManager.GetReference("FullScreenHtmlPanel").activeSelf);
		}

		[Fact]
		public void TheOpenDialogDeletesTheSelectedFile()
		{
			WriteQuiz("Old", true, 1, -1f);
			OpenScene();
			OpenDialog();
			ClickEntry("Old");
			Assert.True(Host.Click("[action=ExcludeButtonClicked]"));
			Assert.False(File.Exists(Path.Combine(QuizFolder, "Old.xml")));
			Assert.True(File.Exists(Path.Combine(QuizFolder, "Example.xml")));
			// The list is read again, and its entries can still be opened.
			Assert.DoesNotContain("Old", Page);
			Host.Frames(30);
			ClickEntry("Example");
			Assert.True(Host.Click("[action=LoadButtonClicked]"));
			Host.Frames(12);
			Assert.Equal("example", Current.uniqueID);
		}

		[Fact]
		public void CancellingADialogHandsOnNothingAndLeavesTheLessonAsItWas()
		{
			OpenScene();
			Host.Click("#indexTut");
			OpenDialog();
			Assert.True(ReferenceManager.GetReference("FullScreenHtmlPanel").activeSelf);
			Press("topImage");
			Assert.Null(Current);
			Assert.False(ReferenceManager.GetReference("FullScreenHtmlPanel").activeSelf);
			Assert.False(ReferenceManager.GetReference("MessageHtmlPanel").activeSelf);
			Assert.True(KeyboardManager.Instance.gameObject.activeSelf);
			Assert.Equal("indexTut", HtmlManager.Instance.GetSelectedStepID());
			Assert.Contains("The quiz button opens the list of quizzes.", Page);
			Assert.DoesNotContain("Open a file", Page);

			// Closing a quiz offers to save it: the save dialog hands on the typed name, or nothing.
			OpenQuiz("Example");
			Press("Quit");
			Assert.Contains("Save a file", Page);
			Press("topImage");
			Assert.DoesNotContain("Save a file", Page);
			OpenQuiz("Example");
			Press("Quit");
			Assert.True(Host.Click("#FileNameInput"));
			Host.Type("Answers");
			EngineHost.LogLines.Clear();
			Press("bottomImage");
			Assert.Equal(new[] { "/Answers" }, EngineHost.LogLines.Where(l => l.EndsWith("Answers")));
			Assert.DoesNotContain("Save a file", Page);

			// The dialog is made again with the objects of a level loaded again.
			OpenScene();
			OpenDialog();
			Assert.Contains("Open a file", Page);
		}
	}
}
