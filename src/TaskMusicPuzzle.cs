using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
	/// <summary>
	/// Puzzle task: a 6x6 board of tones played to a song. A tap erases the tapped tone's
	/// connected group for points; when the song ends the score goes to taskTitle.
	/// </summary>
	public class TaskMusicPuzzle : TaskBase
	{
		//盤面の大きさ
		private const int width = 6;
		private const int height = 6;
		// Board origin and cell size on screen, the same as PuzzleObjectTone draws with.
		private const int boardX = 448;
		private const int boardY = 32;
		private const int cellSize = 80;
		//落下・フェードのフレーム数
		private const int moveFrame = 10;
		private const int fadeFrame = 15;

		//真なら終了
		private bool isExit = false;
		//ゲームのシングルトン
		private GameCore gameCore = GameCore.GetInstance();

		/*状態定義*/
		private enum Status
		{
			None,		//なし
			Play,		//演奏中
			Clear,		//クリア
		}
		private Status status = Status.None;	//状態

		private int musicNo = 0;					//曲番号
		private Music music = null;					//曲
		private Puzzle puzzle = null;				//盤面
		private PuzzleObjectTone[] tone = null;		//表示するトーン
		private Texture2D[] textureTone = null;		//色ごとのテクスチャー
		private Number number;						//スコア

		//曲番号を設定する
		public void SetMusicNo(int musicNo)
		{
			this.musicNo = musicNo;
		}

		//開始処理
		public void Start()
		{
			//ポインタの描画範囲を盤面にする
			gameCore.pointer.SetClip(boardX, boardY, boardX + width * cellSize, boardY + height * cellSize);

			// Colours 0 to 3 are drawn with game_tone_1 to game_tone_4.
			textureTone = new Texture2D[4];
			for (int i = 0; i < textureTone.Length; i++)
			{
				textureTone[i] = gameCore.assetTexture2D.GetAsset("game_tone_" + (i + 1) + ".png");
			}

			puzzle = new Puzzle(width, height);
			puzzle.Initialize();
			tone = new PuzzleObjectTone[width * height];
			for (int i = 0; i < tone.Length; i++)
			{
				tone[i] = new PuzzleObjectTone();
				// Each row fades in 5 frames after the one above it.
				tone[i].Initialize(i % width, i / width, puzzle.GetPanel(i), i / width * 5, fadeFrame);
			}
			number.Initialize();

			music = new Music();
			music.Create(musicNo);
			music.Play();

			status = Status.Play;
			isExit = false;

			//一拍おいて処理
			gameCore.ClearProcessTime();
		}

		//終了処理
		public void End()
		{
			music.Stop();
			music.Dispose();
			music = null;
		}

		//更新
		public TaskReturnVal Update()
		{
			music.Update();
			music.SetCamera(gameCore.cameraMotion);
			foreach (PuzzleObjectTone t in tone)
			{
				t.Update();
			}
			number.Update();
			gameCore.gameObjectSet.gameObjectManager.Move(gameCore.gameObjectSet.listEffectDepthOn);
			gameCore.gameObjectSet.gameObjectManager.Move(gameCore.gameObjectSet.listEffectDepthOff);

			//終了しているなら
			if (isExit)
			{
				return TaskReturnVal.None;
			}

			//ステート
			switch (status)
			{
				case Status.Play:
					//曲が終わったらクリア
					if (music.IsFinish())
					{
						GameObjectEffectLibrary.PublishEffect_No0002(new Vector3(480, 272, 0));
						number.Flush();
						status = Status.Clear;
					}
					// Taps wait until every tone has finished waiting, fading and falling.
					else if (IsToneStop())
					{
						Control();
					}
					break;
				case Status.Clear:
					// Back to the title once the clear effect and the rest have finished.
					if (gameCore.gameObjectSet.listEffectDepthOff.Count == 0)
					{
						gameCore.taskTitle.SetScore(number.Get());
						isExit = true;
						gameCore.taskManager.SetNextTask(gameCore.taskTitle);
						return TaskReturnVal.ExitTask;
					}
					break;
			}

			return TaskReturnVal.None;
		}

		//描画
		public void Render()
		{
			//ステージと演者
			Matrix4 projection, view;
			gameCore.cameraMotion.CreateMatrix(out projection, out view);
			Matrix4 viewProjection = projection * view;
			gameCore.graphics.Enable(EnableMode.DepthTest);
			gameCore.effectConstant.SetUniformValue(0, ref viewProjection);
			gameCore.assetModel.GetAsset("stage.mdx").Draw(gameCore.graphics, gameCore.effectConstant);
			gameCore.assetModel.GetAsset("actor_" + music.GetActor() + ".mdx").Draw(gameCore.graphics, gameCore.effectConstant);

			//盤面
			gameCore.effectSprite2D.Begin();
			foreach (PuzzleObjectTone t in tone)
			{
				t.Draw(textureTone);
			}
			// The bonus colour's tone left of the board, swelling and shrinking with the beat.
			Texture2D bonus = textureTone[music.GetColor()];
			float s = 40 + 8 * music.GetBeat();
			gameCore.effectSprite2D.Render(EffectSprite2D.BlendMode.Normal, bonus, 224 - s, 160 - s, 224 + s, 160 + s, 0, 0, bonus.Width, bonus.Height, 1.0f, 1.0f, 1.0f, 1.0f);
			gameCore.effectSprite2D.End();

			//スコア描画
			string str = "SCORE : " + number.GetDisp().ToString("D8");
			gameCore.fontDictionary.Render(420 - gameCore.fontDictionary.GetTextWidth(str), 36, str);

			//エフェクト
			gameCore.gameObjectSet.gameObjectManager.Draw(gameCore.gameObjectSet.listEffectDepthOn);
			gameCore.gameObjectSet.gameObjectManager.Draw(gameCore.gameObjectSet.listEffectDepthOff);

			//時間ゲージ
			gameCore.effectColor2D.Begin();
			float x = 32 + 384 * music.GetTime();
			gameCore.effectColor2D.Render(32, 500, x, 516, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
			gameCore.effectColor2D.End();

			gameCore.pointer.Draw();

			//フェード
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				float alpha = gameCore.taskManager.GetFadeParam();
				gameCore.effectColor2D.Begin();
				gameCore.effectColor2D.Render(0, 0, GameCore.virtualScreenWidth, GameCore.virtualScreenHeight, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha);
				gameCore.effectColor2D.End();
			}
		}

		//すべてのトーンが止まっているか？
		private bool IsToneStop()
		{
			foreach (PuzzleObjectTone t in tone)
			{
				if (t.GetStatus() != PuzzleObjectTone.Status.None)
				{
					return false;
				}
			}
			return true;
		}

		//操作
		private void Control()
		{
			int x = 0, y = 0;
			bool isTouch = false;

			// The first press of the frame, else the pad's pointer, as UserInterfaceManager reads
			// them.
			foreach (TouchData data in gameCore.touchDataList)
			{
				if (data.Status == TouchStatus.Down)
				{
					gameCore.GetPointer(data.X, data.Y, out x, out y);
					isTouch = true;
					break;
				}
			}
			if (!isTouch && gameCore.pointer.touch)
			{
				x = gameCore.pointer.x;
				y = gameCore.pointer.y;
				isTouch = true;
			}

			//盤面の中なら消す
			if (isTouch && boardX <= x && x < boardX + width * cellSize && boardY <= y && y < boardY + height * cellSize)
			{
				Erase((x - boardX) / cellSize, (y - boardY) / cellSize, new Vector3(x, y, 0));
			}
		}

		//消去
		private void Erase(int panelX, int panelY, Vector3 position)
		{
			int panel = puzzle.GetPanel(panelX, panelY);
			int point = puzzle.PanelErase(panelX, panelY) * music.GetRate(panel);

			// A tap on the beat scores double and shows the large effect.
			if (music.IsBeat())
			{
				point *= 2;
				GameObjectEffectLibrary.PublishEffect_No0000(position);
			}
			else
			{
				GameObjectEffectLibrary.PublishEffect_No0001(position);
			}
			GameObjectEffectLibrary.PublishEffect_No0003(position, point.ToString());
			number.Set(number.Get() + point);
			gameCore.assetSound.GetAsset("se_tap.wav").player.Play();

			// Erased cells show an effect; the tones above them fall by the count GetProcess gives,
			// and the cells left empty at the top get new tones that fade in after the fall.
			PuzzleObjectTone[] next = new PuzzleObjectTone[tone.Length];
			for (int i = 0; i < tone.Length; i++)
			{
				int distance = puzzle.GetProcess(i);
				if (distance == -1)
				{
					GameObjectEffectLibrary.PublishEffect_No0004(new Vector3(boardX + i % width * cellSize + cellSize / 2, boardY + i / width * cellSize + cellSize / 2, 0));
				}
				else
				{
					if (distance > 0)
					{
						tone[i].Move(distance, moveFrame);
					}
					next[i + distance * width] = tone[i];
				}
			}
			for (int i = 0; i < next.Length; i++)
			{
				if (next[i] == null)
				{
					next[i] = new PuzzleObjectTone();
					next[i].Initialize(i % width, i / width, puzzle.GetPanel(i), moveFrame, fadeFrame);
				}
			}
			tone = next;
		}
	}
}
