/*
 * Runs the title screen through the shared Game helpers, which feed touch, stick and key events
 * and step frames. It covers asset loading under the task manager's fades, the start button's
 * blink before the game fades in, the instruction pages, pointer movement and mapping on boxed
 * screens, layout parsing and the saved high score. Screen points are in a 960 by 544 virtual
 * space whose centre is (480, 272).
 */
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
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
			// Loading is spread over frames, so after one frame the progress is strictly between 0
			// and 1.
			Assert.True(gameCore.assetTexture2D.LoadProcess() > 0 && gameCore.assetTexture2D.LoadProcess() < 1);

			// The manager fades out only once every asset set has finished loading.
			Assert.True(RunUntil(() => gameCore.taskManager.GetStatus() == TaskManagerStatus.FadeOut));
			Assert.Equal(1.0f, gameCore.assetTexture2D.LoadProcess());
			Assert.True(gameCore.assetModel.LoadComplete() && gameCore.assetSound.LoadComplete() && gameCore.assetBgm.LoadComplete());
			Assert.NotNull(gameCore.assetTexture2D.GetAsset("system_pointer.png"));

			Assert.True(RunUntil(() => InTitle()));
			Assert.Equal(TaskManagerStatus.FadeIn, gameCore.taskManager.GetStatus());
			// On entering the title the fade parameter falls each frame until the status returns
			// to None.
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
			// The touched button blinks for 30 frames with no fade, and the fade out begins on the
			// 31st.
			Frames(30);
			Assert.Equal(TaskManagerStatus.None, gameCore.taskManager.GetStatus());
			Frame();
			Assert.Equal(TaskManagerStatus.FadeOut, gameCore.taskManager.GetStatus());

			// Thirty frames of fade out take the game out of the title and into the next fade in.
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
			// While an instruction page shows, the start and instruction buttons are hidden, and
			// so is the score.
			Frames(31);
			Assert.Equal(UserInterfaceStatus.None, ui.GetUserInterface("toStart").status);
			Assert.Equal(UserInterfaceStatus.Show, ui.GetUserInterface("instruction1").status);
			Assert.False(Get<bool>(gameCore.taskTitle, "dispScore"));

			// Any touch, here far from the buttons, turns the page, and the last page returns to
			// the title buttons.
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
			// The pointer starts at the virtual screen's centre height, 272.
			Assert.Equal(272, gameCore.pointer.y);
			SystemEvents.Feed("stick 0 1");
			// Holding the stick down for 13 frames moves the pointer 104 pixels, from 272 to y
			// 376, without changing x.
			Frames(13);
			SystemEvents.Feed("stick 0 0");
			Frame();
			Assert.Equal(480, gameCore.pointer.x);
			Assert.Equal(376, gameCore.pointer.y);

			// y 376 lies on the start button that the start test touches at y 372, so enter
			// presses it and the fade out begins within 40 frames.
			SystemEvents.Feed("enter");
			Assert.True(RunUntil(() => gameCore.taskManager.GetStatus() == TaskManagerStatus.FadeOut, 40));
		}

		[Fact]
		public void TouchLandsOnTheSameVirtualPixelWhenTheViewportIsBoxed()
		{
			GraphicsContext graphics = new GraphicsContext();
			int x, y;
			// A 1280x600 screen: the 1058x600 viewport is pillarboxed 111 pixels from the left.
			graphics.Screen.Rectangle = new ImageRect(0, 0, 1280, 600);
			gameCore.Initialize(graphics);
			gameCore.GetPointer(0.0f, 0.0f, out x, out y);
			Assert.Equal((480, 272), (x, y));
			// Pointer input is relative to the screen centre; 0.49 falls beyond the viewport's
			// right edge and maps to the last column, 959.
			gameCore.GetPointer(0.49f, 0.0f, out x, out y);
			Assert.Equal(959, x);

			// A 960x600 screen: the viewport is letterboxed 28 pixels from the top.
			graphics.Screen.Rectangle = new ImageRect(0, 0, 960, 600);
			// At 960 wide the scale is 1, leaving 600 - 544 = 56 spare rows, split evenly above
			// and below.
			gameCore.Initialize(graphics);
			gameCore.GetPointer(0.0f, 0.0f, out x, out y);
			Assert.Equal((480, 272), (x, y));
		}

		[Fact]
		public void LayoutReadsColourNamesAndSkipsUnknownTypes()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<ArrayOfUserInterfaceElement>"
				+ "<UserInterfaceElement type=\"text\" name=\"light\" param=\"color:lightred\" />"
				+ "<UserInterfaceElement type=\"gauge\" name=\"gauge\" />"
				+ "<UserInterfaceElement type=\"button\" name=\"dark\" param=\"color:darkred\" />"
				+ "</ArrayOfUserInterfaceElement>");
			UserInterfaceSet ui = new UserInterfaceSet(file);
			File.Delete(file);

			// The gauge element has an unrecognised type, so it is dropped and the other elements
			// keep their file order.
			Assert.Equal(new[] { "light", "dark" }, ui.GetUserInterfaceSet().ConvertAll(u => u.name));
			Assert.Null(ui.GetUserInterface("gauge"));
			// Colour names map to fixed RGBA values: lightred is (1, 0.5, 0.5) and darkred (0.75,
			// 0, 0), both with alpha 1.
			Assert.Equal(new Vector4(1.0f, 0.5f, 0.5f, 1.0f), Get<Vector4>(ui.GetUserInterface("light"), "fontColor"));
			Assert.Equal(new Vector4(0.75f, 0.0f, 0.0f, 1.0f), Get<Vector4>(ui.GetUserInterface("dark"), "fontColor"));
		}

		[Fact]
		public void HigherScoreIsKeptSavedAndReadBackAtTheNextStart()
		{
			File.Delete("/Documents/save.dat");
			StartToTitle();
			// SetScore always records the last score but replaces the high score only when the new
			// one is greater, and it writes the save file.
			gameCore.taskTitle.SetScore(500);
			gameCore.taskTitle.SetScore(300);
			Assert.Equal(300, Get<int>(gameCore.taskTitle, "lastGameScore"));
			Assert.Equal(500, Get<int>(gameCore.taskTitle, "highScore"));
			Assert.True(File.Exists("/Documents/save.dat"));

			// Restarting reads the save back, so slot 8 and the title's high score both hold 500.
			StartToTitle();
			Assert.Equal(500, gameCore.storage.GetData(8));
			Assert.Equal(500, Get<int>(gameCore.taskTitle, "highScore"));
		}
	}
}
