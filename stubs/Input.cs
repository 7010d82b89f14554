// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Input: a touch panel and a game
// pad fed by the text lines that SystemEvents.Feed takes.
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus
	{
		None,
		Down,
	}

	public struct TouchData
	{
		public TouchStatus Status;
		// -0.5 at the left or top edge of the screen to 0.5 at the right or bottom.
		public float X;
		public float Y;
	}

	public static class Touch
	{
		internal static Queue<TouchData> pending = new Queue<TouchData> ();

		/// <summary>
		/// Holds the oldest press not yet handed out, if any.
		/// </summary>
		public static List<TouchData> GetData (int deviceIndex)
		{
			List<TouchData> list = new List<TouchData> ();
			lock (pending)
			{
				if (pending.Count > 0)
				{
					list.Add (pending.Dequeue ());
				}
			}
			return list;
		}
	}

	[System.Flags]
	public enum GamePadButtons
	{
		None = 0,
		Enter = 1,
	}

	public struct GamePadData
	{
		public float AnalogLeftX;
		public float AnalogLeftY;
		public GamePadButtons ButtonsDown;
	}

	public static class GamePad
	{
		internal static GamePadData state;

		/// <summary>
		/// The stick stays where it was put; a pressed button is down for one call only.
		/// </summary>
		public static GamePadData GetData (int deviceIndex)
		{
			lock (Touch.pending)
			{
				GamePadData data = state;
				state.ButtonsDown = GamePadButtons.None;
				return data;
			}
		}
	}
}
