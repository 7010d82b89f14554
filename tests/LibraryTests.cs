/*
 * Checks pure helpers: a 4 by 4 panel whose touches flip cells and whose history undoes its
 * scramble, plus angle turning and the object manager's distance and direction.
 */
using Sce.PlayStation.Core;
using VelvaDex;
using Xunit;

namespace VelvaDex.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void PanelTouchFlipsTheNeighboursAndItsHistoryUndoesTheScramble()
		{
			Panel panel = new Panel();
			panel.Initialize();
			// Touching column 1, row 1 (cell 5) flips its four orthogonal neighbours 1, 4, 6 and 9
			// but leaves cell 5 itself at 0.
			panel.Touch(1, 1);
			int[] neighbours = { 1, 4, 6, 9 };
			for (int i = 0; i < 16; i++)
			{
				Assert.Equal(System.Array.IndexOf(neighbours, i) >= 0 ? 1 : 0, panel.GetPanel(i));
			}
			Assert.False(panel.ClearCheck());

			panel.Create();
			Assert.False(panel.ClearCheck());
			for (int i = 0; i < 4; i++)
			{
				// History entries are cell indices, split back into column h % 4 and row h / 4;
				// replaying four of them clears the board Create scrambled.
				int h = panel.GetHistory();
				panel.Touch(h % 4, h / 4);
			}
			Assert.True(panel.ClearCheck());
		}

		[Fact]
		public void GameMathAndManagerHelpers()
		{
			Assert.Equal(90, GameMath.GetDirection(0.0f, 1.0f));
			Assert.Equal(-1, GameMath.GetDirection(0.0f, 0.0f));
			Assert.Equal(45, GameMath.GetDirection(1.0f, 1.0f));

			// Turns 20 degrees the short way across 0, then snaps once within 20.
			int move = 90, draw = 350;
			GameMath.DirectionLerp(ref move, ref draw);
			Assert.Equal(10, draw);
			move = -340;
			GameMath.DirectionLerp(ref move, ref draw);
			Assert.Equal(20, move);
			Assert.Equal(20, draw);

			GameObjectManager manager = new GameObjectManager();
			GameObjectEffectText a = new GameObjectEffectText();
			GameObjectEffectText b = new GameObjectEffectText();
			a.Initialize(new Vector3(1, 0, 0), 0, 10, "");
			b.Initialize(new Vector3(4, 4, 0), 0, 10, "");
			// Distance gives the squared distance: 3 squared plus 4 squared is 25.
			Assert.Equal(25.0f, manager.Distance(a, b));
			Assert.Equal(0.0f, manager.Direction(a, b));
		}
	}
}
