using System;
using System.Reflection;
using Sce.PlayStation.Core.Environment;
using VelvaDex;
using Xunit;

// GameCore is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelvaDex.Tests
{
	/// <summary>
	/// Drives the game as AppMain does, one logic step a frame, with input lines fed to the host.
	/// </summary>
	static class Game
	{
		public static GameCore gameCore = GameCore.GetInstance();

		// A new start: AppMain's initialization, then frames until the title has faded in.
		public static void StartToTitle()
		{
			AppMain.Initialize();
			Assert.True(RunUntil(() => gameCore.uiTitle != null && InTitle() && gameCore.taskManager.GetStatus() == TaskManagerStatus.None));
		}

		// From the title, START and the fade into the puzzle screen.
		public static void StartToPuzzle()
		{
			StartToTitle();
			SystemEvents.Feed("touch 480 372");
			Assert.True(RunUntil(() => !InTitle() && gameCore.taskManager.GetStatus() == TaskManagerStatus.None));
		}

		// The title's buttons report to TaskTitle only while it is the running task.
		public static bool InTitle()
		{
			return gameCore.uiTitle.GetUserInterface("toStart").owner != null;
		}

		// One frame of AppMain; clearing the clock first makes it exactly one logic step.
		public static void Frame()
		{
			gameCore.ClearProcessTime();
			AppMain.Update();
			AppMain.Render();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 1000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				Frame();
			}
			return done();
		}

		public static T Get<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		public static void Set(object owner, string name, object value)
		{
			owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
		}
	}
}
