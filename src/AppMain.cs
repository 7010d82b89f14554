/*
 * Runs the program's frame loop: it creates the graphics context, hands it to the GameCore
 * instance, then each frame processes system events, updates the game and draws it.
 */
using Sce.PlayStation.Core;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;

using VelvaDex;

namespace VelvaDex
{
	public class AppMain
	{
		private static GraphicsContext graphics;

		private static GameCore gameCore;

		public static void Main (string[] args)
		{
			Initialize ();

			while (true) 
			{
				SystemEvents.CheckEvents ();

				Update ();

				Render ();
			}
		}

		public static void Initialize ()
		{
			graphics = new GraphicsContext ();

			gameCore = GameCore.GetInstance ();

			gameCore.Initialize (graphics);
		}

		public static void Terminate ()
		{
			gameCore.Terminate ();

			graphics = null;

			gameCore = null;
		}
		
		public static void Update ()
		{
			gameCore.Update ();
		}
		
		public static void Render ()
		{
			// Each frame resets the viewport to the full screen and clears it to transparent black
			// before GameCore may set its own viewport for its drawing.
			graphics.SetViewport (graphics.Screen.Rectangle);

			graphics.SetClearColor (0, 0, 0, 0);

			graphics.Clear ();

			gameCore.SetViewport (graphics);

			gameCore.Render ();

			graphics.SwapBuffers ();
		}
	}
}
