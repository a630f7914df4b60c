using System;
using System.Threading;
using UnityEngine;

// Unity's part for the boot scene: starts the game's server stand-in, lays out the scene, answers the
// page's "start" with setHost, and runs frames until the game changes scene.
public static class Program
{
	public static void Main()
	{
		using (GameServer server = GameServer.Start()) {
			GameObject camera = new GameObject("MainCamera");
			camera.AddComponent<Camera>();
			GameObject boot = new GameObject("TableLoad");
			new GameObject("load_wait").transform.parent = boot.transform;
			TableLoad table = boot.AddComponent<TableLoad>();
			table.progressBar_ = boot.AddComponent<UIProgressBar>();
			table.digital_ = boot.AddComponent<SysFontText>();
			table.mCamera = camera;

			Host.Frame();
			if ((string)Host.ExternalCalls[0][0] == "start") {
				boot.SendMessage("setHost", server.Host);
			}
			int shown = -1;
			while (Host.LoadedLevels.Count == 0) {
				Host.Frame();
				if ((int)(table.progressBar_.Value * 100f) > shown) {
					shown = (int)(table.progressBar_.Value * 100f);
					Console.WriteLine(table.digital_.Text);
				}
				Thread.Sleep(1);
			}
			Configs cfg = ServiceLocator<Configs>.Instance;
			Console.WriteLine("scene: " + Host.LoadedLevels[0]);
			Console.WriteLine("revisions: server " + cfg.ServerRevisionNo + ", client " + cfg.ClientRevisionNo + ", table " + cfg.TableRevisionNo);
		}
	}
}
