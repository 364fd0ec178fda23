// The scenes the code loads, registered by index and name as the build settings list them. Each
// builder creates the objects that the code finds by name or tag, with the inspector values and
// assets it expects, and nothing else.
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			EngineHost.RegisterScene(0, ActivationScene.Name, ActivationScene.Build);
			EngineHost.RegisterScene(1, MenuScene.Name, MenuScene.Build);
			EngineHost.RegisterScene(2, CirculatorioScene.Name, CirculatorioScene.Build);
			EngineHost.RegisterScene(3, QuizzScene.Name, QuizzScene.Build);
		}
	}
}
