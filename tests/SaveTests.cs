// Saving and reopening a class session in the circulatory lesson, through the save and open buttons
// and their pages, and the step notes that the side panel keeps and shows with their step.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveTests : HostTest
	{
		string SessionFolder { get { return Path.Combine(DataFolder, "3D Lessons", "Circulatory System"); } }

		void Open()
		{
			Host.Load("Circulatorio");
			Host.Frames(60);
		}

		/// <summary>Saves through the save page, under the name it proposes, with a class name.</summary>
		void Save(string className)
		{
			Host.Click("SaveFileBtn");
			Host.Frames(10);
			Host.Click("#ClassNameInput");
			Host.Type(className);
			Host.Click("[action=SaveButtonClicked]");
		}

		/// <summary>The notes the side panel shows.</summary>
		static string Notes()
		{
			foreach (PowerUI.Document doc in PowerUI.HtmlHost.Documents)
				if (doc.getElementById("StepNotesText") != null) return doc.getElementById("StepNotesText").innerHTML;
			return null;
		}

		[Fact]
		public void OpeningASavedClassReloadsTheLessonWithItsCameraPartsAnnotationsAndStep()
		{
			Open();
			// The heart stays see-through from the valves' step, which a fresh pulmonary step doesn't do.
			Host.Click("#Valvulas");
			Host.Frames(60);
			Host.Click("#CirculacaoPulmonar");
			Host.Frames(60);
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			Host.Click("AnnotationBtn");
			Host.Click("TextBtn");
			Host.ClickAt(450, 300);
			Host.Type("Aorta");
			Host.Click("TextBtn");
			Host.DragAt(700, 600, 150, -80);
			Vector3 camera = Camera.main.transform.position;
			List<Vector3> points = Assert.Single(AnnotationTests.Strokes()).GetPositions();
			Save("7B");

			Assert.True(File.Exists(Path.Combine(SessionFolder, "Circulatory System_1.xml")));
			byte[] preview = File.ReadAllBytes(Path.Combine(SessionFolder, "Circulatory System_1_prev.png"));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, preview[..4]);
			Host.Click("OpenFileBtn");
			Host.Frames(10);
			Assert.Contains("Class: 7B", Host.Show());
			Host.Click("#file0");
			Assert.Contains("Annotations: 1", Host.Show());
			Host.Click("[action=LoadButtonClicked]");
			Host.Frames(120);

			Assert.Equal("CirculacaoPulmonar", HtmlManager.Instance.GetSelectedStepID());
			Assert.True(GameObject.Find("Coracao").GetComponent<SelectableObject>().IsTransparent());
			// The annotation was selected, and a save lets it go; the step alone would select the lungs.
			Assert.Null(SelectManager.Instance.GetSelected());
			Assert.True((camera - Camera.main.transform.position).magnitude < 1e-4f);
			Assert.Equal(points, Assert.Single(AnnotationTests.Strokes()).GetPositions());
			Assert.Contains("(label) Aorta", Host.Show());
		}

		[Fact]
		public void DeletingTheSelectedSaveRemovesItsFileAndPreviewFromTheFolderAndTheList()
		{
			Open();
			Save("7B");
			Host.Click("OpenFileBtn");
			Host.Frames(10);
			Host.Click("#file0");
			Host.Click("[action=ExcludeButtonClicked]");
			Host.Frames(10);

			Assert.Empty(Directory.GetFiles(SessionFolder));
			Assert.Contains("No files saved yet.", Host.Show());
			Assert.DoesNotContain("7B", Host.Show());
		}

		[Fact]
		public void NotesWrittenForAStepShowWithItAlsoAfterTheLessonIsLoadedAgain()
		{
			Open();
			Host.Click("#Coracao");
			Host.Frames(10);
			Host.Click("[action=EditNotes]");
			Host.Frames(5);
			Host.Type("Beats ");
			Host.Click("[action=requestBold]");
			Host.Frames(2);
			Host.Type("fast");
			Host.Click("[action=Save]");
			Host.Frames(5);

			Host.Load("Circulatorio");
			Host.Frames(60);
			Assert.DoesNotContain("Beats", Host.Show());
			Host.Click("#Coracao");
			Host.Frames(10);
			Assert.Contains("Beats fast", Host.Show());
			Assert.Equal("Beats <b>fast</b>", Notes());
		}
	}
}
