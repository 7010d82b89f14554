// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Environment. The device's
// touch panel and pad are replaced by text lines, read from standard input or given to Feed:
//   touch X Y   a press at screen pixel (X, Y) of the 960x544 screen
//   stick X Y   the left stick at X, Y in -1..1, held until the next stick line
//   enter       the Enter button pressed once
using System;
using System.Globalization;
using System.Threading;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		private static Thread reader = null;

		/// <summary>
		/// The first call starts a thread that feeds each line of standard input.
		/// </summary>
		public static void CheckEvents ()
		{
			if (reader != null)
			{
				return;
			}
			reader = new Thread (() =>
			{
				string line;
				while ((line = Console.ReadLine ()) != null)
				{
					Feed (line);
				}
			});
			reader.IsBackground = true;
			reader.Start ();
		}

		/// <summary>
		/// Takes one input line; other lines are ignored.
		/// </summary>
		public static void Feed (string line)
		{
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			float x = 0.0f, y = 0.0f;
			bool numbers = words.Length == 3
				&& float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse (words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			lock (Touch.pending)
			{
				if (words[0] == "touch" && numbers)
				{
					TouchData data = new TouchData ();
					data.Status = TouchStatus.Down;
					data.X = x / 960.0f - 0.5f;
					data.Y = y / 544.0f - 0.5f;
					Touch.pending.Enqueue (data);
				}
				else if (words[0] == "stick" && numbers)
				{
					GamePad.state.AnalogLeftX = x;
					GamePad.state.AnalogLeftY = y;
				}
				else if (words[0] == "enter")
				{
					GamePad.state.ButtonsDown |= GamePadButtons.Enter;
				}
			}
		}
	}
}
