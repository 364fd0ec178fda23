// The animation bar's buttons, left and right of its progress slider: play/pause, back (rewind) and
// the clock that shows the speed slider, each a ButtonCallAnimationManager that acts by its name;
// and the inspector values of the two sliders, which report to AnimationManager by its method names.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		static void BuildAnimationButtons(Transform bar)
		{
			AnimationButton("BackBtn", 245f, bar);
			AnimationButton("PlayBtn", 280f, bar).GetComponent<UISprite>().spriteName = "IconPlayUp";
			AnimationButton("ClockBtn", 745f, bar);

			UISlider progress = bar.Find("AnimSlider").GetComponent<UISlider>();
			progress.functionName = "SliderValueChange";
			progress.fullSize = new Vector2(400f, 20f);
			UISlider velocity = bar.Find("VelocitySlider").GetComponent<UISlider>();
			velocity.functionName = "VelocitySliderValueChange";
			velocity.fullSize = new Vector2(200f, 20f);
		}

		static GameObject AnimationButton(string name, float x, Transform bar)
		{
			GameObject button = Tool(name, x, 100f, bar);
			button.AddComponent<ButtonCallAnimationManager>();
			return button;
		}
	}
}
