// Does the Unity player's part: the build settings' list of game scenes. Each game adds one line,
// EngineHost.RegisterScene("<GameType>", <its builder>), the builder returning the scene's root.
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			EngineHost.RegisterScene("FC1", FC1Scene.Build);
			EngineHost.RegisterScene("TWC1", TWC1Scene.Build);
			foreach (string name in new[] { "DALVORA_1", "DALVORA_2" }) EngineHost.RegisterScene(name, LCTScene.Build);
			foreach (string rt in new[] { "RT1", "RT2" }) EngineHost.RegisterScene(rt, RTScene.Build);
			EngineHost.RegisterScene("ABC_C1", ABCScene.Build);
		}
	}
}
