/*
 * Lesson manager for the circulatory lesson that keeps the heart animation running and hides the
 * lungs on the heart-focused steps.
 */
using UnityEngine;

public class CirculatorioUniqueManager : UniqueLessonManager {

	public SelectableObject hearth;

	public SelectableObject lungs;

	protected override void Initialize () {

		hearth.animatorControl.Play();
	}

	public override void ObjectWasSelected (SelectableObject obj) {

	}

	public override void ExecuteUniqueAction (string name) {

	}

	public override void StepWasSelected (string stepID) {

		// Captured before SetupStep so that the heart's state from before the step reset decides
		// whether Play is called a second time below.
		bool animatorDidntPlayAfterReset = !hearth.gameObject.activeInHierarchy || !hearth.animatorControl.IsPlaying();

		print(stepID);
		SetupStep(stepID);

		lungs.gameObject.SetActive(true);

		// For these three step IDs, the lungs activated just above are hidden again through
		// selectManager.
		if(stepID == "Coracao" || stepID == "CavidadesCardiacas" || stepID == "Valvulas")
		{
			selectManager.Hide(lungs);
		}

		hearth.animatorControl.Play();

		if(animatorDidntPlayAfterReset)
			hearth.animatorControl.Play();
	}
}
