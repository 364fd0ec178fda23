// The scenes the code loads, registered by index and name as the build settings list them. Each
// builder creates the objects that the code finds by name or tag, with the inspector values and
// assets it expects, and nothing else. The menu's lessons follow it, the lesson of its section i
// at index i + 2, as its index's steps name them.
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
			EngineHost.RegisterScene(3, DigestorioScene.Name, DigestorioScene.Build);
			EngineHost.RegisterScene(4, EndocrinoScene.Name, EndocrinoScene.Build);
			EngineHost.RegisterScene(5, EsqueleticoScene.Name, EsqueleticoScene.Build);
			EngineHost.RegisterScene(6, ExcretorScene.Name, ExcretorScene.Build);
			EngineHost.RegisterScene(7, LinfaticoScene.Name, LinfaticoScene.Build);
			EngineHost.RegisterScene(8, MuscularScene.Name, MuscularScene.Build);
			EngineHost.RegisterScene(9, NervosoScene.Name, NervosoScene.Build);
			EngineHost.RegisterScene(10, ReprodutorScene.Name, ReprodutorScene.Build);
			EngineHost.RegisterScene(11, RespiratorioScene.Name, RespiratorioScene.Build);
			EngineHost.RegisterScene(12, SensorialScene.Name, SensorialScene.Build);
			EngineHost.RegisterScene(13, TegumentarScene.Name, TegumentarScene.Build);
			EngineHost.RegisterScene(14, TutorialScene.Name, TutorialScene.Build);
			EngineHost.RegisterScene(15, QuizzScene.Name, QuizzScene.Build);
			EngineHost.RegisterScene(16, LabMisturasScene.Name, LabMisturasScene.Build);
			EngineHost.RegisterScene(17, CirculatorioOldScene.Name, CirculatorioOldScene.Build);
			// The installer is a build of its own; its scenes stand apart from the app's indices.
			EngineHost.RegisterScene(100, InstallerScene.ServiceName, InstallerScene.BuildService);
			EngineHost.RegisterScene(101, InstallerScene.RuntimeName, InstallerScene.BuildRuntime);
		}
	}
}
