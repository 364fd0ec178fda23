// Replacement of the utility library (eXtends): coroutines that belong to no scene object. They run
// on a hidden GameObject kept across scene loads, through the engine stand-in's coroutine runner.
using System.Collections;
using UnityEngine;

public static class XCoroutine
{
	sealed class Runner : MonoBehaviour { }

	// Made on first use, and again after the engine drops every object (EngineHost.Reset).
	static Runner runner;

	public static Coroutine Call(IEnumerator routine)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("XCoroutine");
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		return runner.StartCoroutine(routine);
	}

	public static YieldInstruction WaitForSeconds(float seconds) { return new WaitForSeconds(seconds); }

	/// <summary>Yielded by a coroutine: resumes it after that many frames.</summary>
	public static IEnumerator WaitForFrames(int frames)
	{
		for (int i = 0; i < frames; i++) yield return null;
	}
}
