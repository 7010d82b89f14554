/*
 * Drives the music puzzle through the shared Game helpers, which read and write private fields by
 * name, feed input events and step frames. It checks the board's erase and drop counts, scoring on
 * the beat, the song's timing rules and the save made when the song ends. Tests that tap the board
 * first wait until every tone has stopped, so that no fall is in progress when the tap arrives.
 */
using System;
using System.IO;
using Sce.PlayStation.Core.Environment;
using VelvaDex;
using Xunit;
using static VelvaDex.Tests.Game;

namespace VelvaDex.Tests
{
	public class PuzzleTests
	{
		// A checkerboard of colours 1 and 2, so that no two neighbours share a colour.
		private static int[] Checkerboard(Puzzle puzzle)
		{
			int[] panel = Get<int[]>(puzzle, "panel");
			for (int i = 0; i < panel.Length; i++)
			{
				// Column i % 6 plus row i / 6 alternates parity, so cell 0 is 1, cell 1 is 2 and
				// cell 6 is 2.
				panel[i] = (i % 6 + i / 6) % 2 + 1;
			}
			return panel;
		}

		private static bool ToneStop(TaskMusicPuzzle task)
		{
			return Array.TrueForAll(Get<PuzzleObjectTone[]>(task, "tone"), t => t.GetStatus() == PuzzleObjectTone.Status.None);
		}

		[Fact]
		public void TapErasesTheGroupScoresItAndDropsTheTonesAbove()
		{
			StartToPuzzle();
			TaskMusicPuzzle task = gameCore.taskMusicPuzzle;
			Assert.True(RunUntil(() => ToneStop(task)));
			Puzzle puzzle = Get<Puzzle>(task, "puzzle");
			int[] panel = Checkerboard(puzzle);
			// Cells 24, 30 and 31 form one L-shaped group of colour 0 in the bottom-left corner,
			// the only group of equal neighbours on the board.
			panel[24] = panel[30] = panel[31] = 0;
			gameCore.gameObjectSet.listEffectDepthOff.Clear();

			SystemEvents.Feed("touch 488 472");
			Frame();
			Music music = Get<Music>(task, "music");
			// A group scores its size times the rate of its colour, doubled when the tap lands on
			// a beat.
			int score = 3 * music.GetRate(0) * (music.IsBeat() ? 2 : 1);
			Assert.Equal(score, Get<Number>(task, "number").Get());
			Assert.Equal(5, gameCore.gameObjectSet.listEffectDepthOff.Count);
			// Erased cells are marked -1 and the others hold how far they fall: column 0 lost two
			// cells, column 1 one and column 2 none.
			Assert.Equal(-1, puzzle.GetProcess(30));
			Assert.Equal(2, puzzle.GetProcess(0));
			Assert.Equal(1, puzzle.GetProcess(1));
			Assert.Equal(0, puzzle.GetProcess(2));
			PuzzleObjectTone[] tone = Get<PuzzleObjectTone[]>(task, "tone");
			Assert.Equal(PuzzleObjectTone.Status.Move, tone[12].GetStatus());
			Assert.Equal(PuzzleObjectTone.Status.Wait, tone[0].GetStatus());
			Assert.Equal(PuzzleObjectTone.Status.None, tone[2].GetStatus());

			// Taps wait while the tones move.
			SystemEvents.Feed("touch 888 472");
			Frame();
			Assert.Equal(score, Get<Number>(task, "number").Get());

			// The displayed score counts up apart from Get, and thirty frames are enough for it to
			// reach the real one.
			Frames(30);
			Assert.Equal(score, Get<Number>(task, "number").GetDisp());
		}

		[Fact]
		public void SongEndReturnsToTheTitleWithTheScoreSaved()
		{
			File.Delete("/Documents/save.dat");
			StartToPuzzle();
			TaskMusicPuzzle task = gameCore.taskMusicPuzzle;
			Assert.True(RunUntil(() => ToneStop(task)));
			SystemEvents.Feed("touch 488 472");
			Frame();
			int score = Get<Number>(task, "number").Get();
			Assert.True(score > 0);

			// The song plays in real time, so the frames are AppMain's own 16 ms ones.
			DateTime end = DateTime.Now.AddSeconds(200);
			// The music is checked for null before IsFinish, and the deadline stops the loop if
			// the song never finishes.
			while (Get<Music>(task, "music") != null && !Get<Music>(task, "music").IsFinish() && DateTime.Now < end)
			{
				AppMain.Update();
				AppMain.Render();
			}
			Frame();
			Assert.Contains(gameCore.gameObjectSet.listEffectDepthOff, o => o is GameObjectEffectSpriteSheet);
			Assert.True(RunUntil(() => InTitle()));
			Assert.Equal(score, Get<int>(gameCore.taskTitle, "lastGameScore"));
			Assert.Equal(score, Get<int>(gameCore.taskTitle, "highScore"));
			// The high score is stored as the ninth int of the save file, slot 8 at byte offset
			// 32, the same slot storage.GetData(8) reads.
			Assert.Equal(BitConverter.GetBytes(score), File.ReadAllBytes("/Documents/save.dat").AsSpan(8 * 4, 4).ToArray());
		}

		[Fact]
		public void MusicRulesFollowTheSongsTime()
		{
			AppMain.Initialize();
			gameCore.assetBgm.Load();
			Music music = new Music();
			music.Create(0);
			// beatTick is the length of one beat; the positions below are set as four beats per
			// bar.
			float beat = Get<float>(music, "beatTick");

			// Stopped, the song counts as at its start for the beat and bar, at its end for the
			// actor and camera.
			music.Update();
			Assert.True(music.IsBeat());
			Assert.Equal(0, music.GetColor());
			Assert.Equal(250, music.GetRate(0));
			Assert.Equal(100, music.GetRate(1));
			Assert.Equal(1, music.GetActor());
			Assert.Equal(1.0f, music.GetTime());
			music.SetCamera(gameCore.cameraMotion);
			// While stopped the camera uses entry 13 % 3 at full offset; once playing, entry 0 at
			// nearly zero offset.
			Assert.Equal(13 % 3, Get<int>(gameCore.cameraMotion, "activeId"));
			Assert.Equal(1.0f, Get<float>(gameCore.cameraMotion, "offset"));

			// Bar 6, half a beat in: colour 3 for 4 bars, between beats.
			Set(music, "adjustTick", -beat * (4 * 6 + 0.5f));
			music.Update();
			Assert.Equal(3, music.GetColor());
			Assert.Equal(150, music.GetRate(3));
			Assert.False(music.IsBeat());
			Assert.Equal(1.0f, music.GetBeat(), 3);

			// Bar 73, just before the second beat: a one-bar colour, on the beat.
			Set(music, "adjustTick", -beat * (4 * 73 + 0.9f));
			music.Update();
			Assert.Equal(250, music.GetRate(music.GetColor()));
			Assert.True(music.IsBeat());

			// Past the last change the colour lasts 8 bars.
			Set(music, "adjustTick", -beat * 4 * 115);
			music.Update();
			Assert.Equal(125, music.GetRate(music.GetColor()));

			// Playing puts the song at its start, so the actor becomes 0.
			music.Play();
			Assert.Equal(0, music.GetActor());
			music.SetCamera(gameCore.cameraMotion);
			Assert.Equal(0, Get<int>(gameCore.cameraMotion, "activeId"));
			Assert.True(Get<float>(gameCore.cameraMotion, "offset") < 0.01f);
			music.Stop();
			music.Dispose();
		}

		[Fact]
		public void EraseCountsEachCellOfTheGroupOnce()
		{
			Puzzle puzzle = new Puzzle(6, 6);
			puzzle.Initialize();
			int[] panel = Checkerboard(puzzle);
			panel[0] = panel[1] = panel[6] = panel[7] = 0;
			// PanelErase returns the group's size and marks each member once, even though the
			// cells of a 2 by 2 block can each be reached by two paths.
			Assert.Equal(4, puzzle.PanelErase(0, 0));
			int erased = 0;
			for (int i = 0; i < 36; i++)
			{
				erased += puzzle.GetProcess(i) == -1 ? 1 : 0;
			}
			Assert.Equal(4, erased);

			Array.Fill(panel, 3);
			// A board of one colour erases as a single group from any cell.
			Assert.Equal(36, puzzle.PanelErase(2, 3));
		}
	}
}
