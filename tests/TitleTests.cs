using System.IO;
using Sce.PlayStation.Core.Environment;
using VelvaDex;
using Xunit;
using static VelvaDex.Tests.Game;

namespace VelvaDex.Tests
{
	public class TitleTests
	{
		[Fact]
		public void StartLoadsEveryAssetThenFadesIntoTheTitle()
		{
			AppMain.Initialize();
			Assert.Equal(TaskManagerStatus.FadeIn, gameCore.taskManager.GetStatus());
			Frame();
			Assert.True(gameCore.assetTexture2D.LoadProcess() > 0 && gameCore.assetTexture2D.LoadProcess() < 1);

			Assert.True(RunUntil(() => gameCore.taskManager.GetStatus() == TaskManagerStatus.FadeOut));
			Assert.Equal(1.0f, gameCore.assetTexture2D.LoadProcess());
			Assert.True(gameCore.assetModel.LoadComplete() && gameCore.assetSound.LoadComplete() && gameCore.assetBgm.LoadComplete());
			Assert.NotNull(gameCore.assetTexture2D.GetAsset("system_pointer.png"));

			Assert.True(RunUntil(() => InTitle()));
			Assert.Equal(TaskManagerStatus.FadeIn, gameCore.taskManager.GetStatus());
			float before = gameCore.taskManager.GetFadeParam();
			Frame();
			Assert.True(gameCore.taskManager.GetFadeParam() < before);
			Assert.True(RunUntil(() => gameCore.taskManager.GetStatus() == TaskManagerStatus.None));
		}

		[Fact]
		public void StartBlinksThirtyFramesThenTheGameFadesIn()
		{
			StartToTitle();
			SystemEvents.Feed("touch 480 372");
			Frames(30);
			Assert.Equal(TaskManagerStatus.None, gameCore.taskManager.GetStatus());
			Frame();
			Assert.Equal(TaskManagerStatus.FadeOut, gameCore.taskManager.GetStatus());

			Frames(30);
			Assert.False(InTitle());
			Assert.Equal(TaskManagerStatus.FadeIn, gameCore.taskManager.GetStatus());
		}

		[Fact]
		public void InstructionPagesLeadBackToTheTitle()
		{
			StartToTitle();
			UserInterfaceSet ui = gameCore.uiTitle;
			SystemEvents.Feed("touch 480 452");
			Frames(31);
			Assert.Equal(UserInterfaceStatus.None, ui.GetUserInterface("toStart").status);
			Assert.Equal(UserInterfaceStatus.Show, ui.GetUserInterface("instruction1").status);
			Assert.False(Get<bool>(gameCore.taskTitle, "dispScore"));

			SystemEvents.Feed("touch 100 100");
			Frame();
			Assert.Equal(UserInterfaceStatus.None, ui.GetUserInterface("instruction1").status);
			Assert.Equal(UserInterfaceStatus.Show, ui.GetUserInterface("instruction2").status);

			SystemEvents.Feed("touch 100 100");
			Frame();
			Assert.Equal(UserInterfaceStatus.None, ui.GetUserInterface("instruction2").status);
			Assert.Equal(UserInterfaceStatus.Show, ui.GetUserInterface("toStart").status);
			Assert.Equal(UserInterfaceStatus.Show, ui.GetUserInterface("toInstruction").status);
			Assert.True(Get<bool>(gameCore.taskTitle, "dispScore"));
		}

		[Fact]
		public void StickMovesThePointerAndEnterPressesTheButtonUnderIt()
		{
			StartToTitle();
			Assert.Equal(272, gameCore.pointer.y);
			SystemEvents.Feed("stick 0 1");
			Frames(13);
			SystemEvents.Feed("stick 0 0");
			Frame();
			Assert.Equal(480, gameCore.pointer.x);
			Assert.Equal(376, gameCore.pointer.y);

			SystemEvents.Feed("enter");
			Assert.True(RunUntil(() => gameCore.taskManager.GetStatus() == TaskManagerStatus.FadeOut, 40));
		}

		[Fact]
		public void HigherScoreIsKeptSavedAndReadBackAtTheNextStart()
		{
			File.Delete("/Documents/save.dat");
			StartToTitle();
			gameCore.taskTitle.SetScore(500);
			gameCore.taskTitle.SetScore(300);
			Assert.Equal(300, Get<int>(gameCore.taskTitle, "lastGameScore"));
			Assert.Equal(500, Get<int>(gameCore.taskTitle, "highScore"));
			Assert.True(File.Exists("/Documents/save.dat"));

			StartToTitle();
			Assert.Equal(500, gameCore.storage.GetData(8));
			Assert.Equal(500, Get<int>(gameCore.taskTitle, "highScore"));
		}
	}
}
