/*
 * Runs the title screen task: it shows the menu, the high and last scores, switches between the
 * menu and two instruction pages, and on start hands over to the music puzzle task. Taps on
 * gameCore.uiTitle elements reach Message as Command messages through a UserInterfaceBridge
 * installed in Start and removed in End. Update polls input only in the Menu state. The Control
 * state waits for a blinking button to finish, and Exit asks the task manager to fade out.
 */
namespace VelvaDex
{
	public class TaskTitle : TaskBase
	{
		//真なら終了
		private bool isExit = false;
		//ゲームのシングルトン
		private GameCore gameCore = GameCore.GetInstance();

		/*状態定義*/
		private enum Status
		{
			None,		//なし
			Menu,
			Control,	//案内文
			Exit,		//開始
		}
		/// <summary>
		/// Menu is the only state in which Update polls taps; Control ignores input until a
		/// button's blink ends, and Exit switches the task once.
		/// </summary>
		private Status status = Status.None;	//状態

		private bool dispScore = true;
		private int lastGameScore = 0;			//前回のスコア
		private int highScore = 0;				//ハイスコア

		private UserInterfaceBridge.MessageBridge messageBridge = null;	//ブリッジメッセージ
		/// <summary>
		/// Kept in fields so End can drop them; the bridge becomes the owner that every title
		/// element reports to.
		/// </summary>
		private UserInterfaceBridge uiBridge = null;					//ブリッジ

		//開始処理
		public void Start()
		{
			//ポインタの描画範囲を設定
			int left = 0;
			int right = GameCore.virtualScreenWidth;
			int top	= 0;
			int bottom = GameCore.virtualScreenHeight;
			gameCore.pointer.SetClip(left, top, right, bottom);
			//ハイスコアの読み込み
			highScore = gameCore.storage.GetData(8);

			//ブリッジメッセージ
			messageBridge = new UserInterfaceBridge.MessageBridge(Message);
			//ブリッジ
			uiBridge = new UserInterfaceBridge(messageBridge);

			//オーナー設定
			gameCore.uiTitle.SetOwner(uiBridge);
			//表示オン
			gameCore.uiTitle.SetStatus("toStart", UserInterfaceStatus.Show);
			gameCore.uiTitle.SetStatus("text1", UserInterfaceStatus.Show);
			gameCore.uiTitle.SetStatus("toInstruction", UserInterfaceStatus.Show);
			//表示オフ
			gameCore.uiTitle.SetStatus("instruction1", UserInterfaceStatus.None);
			// Setting None clears both the Show and Active bits, so these elements are not drawn,
			// updated or hit-tested until a Message branch shows them.
			gameCore.uiTitle.SetStatus("instruction2", UserInterfaceStatus.None);
			gameCore.uiTitle.SetStatus("text2", UserInterfaceStatus.None);
			dispScore = true;

			//ステート
			EnterMenu();
			// Reset here because Update does nothing else once isExit is true; without it, a title
			// task object started again after an exit would never leave.
			isExit = false;

			//一拍おいて処理
			gameCore.ClearProcessTime();
		}

		//終了処理
		public void End()
		{
			messageBridge	= null;
			uiBridge		= null;
			// With no owner, later messages from the title elements reach only the elements
			// themselves and no longer this task.
			gameCore.uiTitle.SetOwner(null);
			System.GC.Collect();
		}

		//更新
		public TaskReturnVal Update()
		{
			// Runs before the exit check, so button blink countdowns and pending activations keep
			// advancing during the fade-out.
			gameCore.uiTitle.Update();

			//終了しているなら
			if (isExit)
			{
				return TaskReturnVal.None;
			}

			//ステート
			switch (status)
			{
				case Status.Menu:
					// Only here are touches and the pointer turned into Input messages, which come
					// back to Message as Command calls.
					gameCore.uiTitle.Control();
					break;
				// Nothing to do: a blinking button is counting down, and its second Command, with
				// param1 1, moves the state on.
				case Status.Control:
					break;
				case Status.Exit:
					if (!isExit)
					{
						// Set first, so later frames return at once and SetNextTask and ExitTask
						// happen on this frame only; TaskManager then fades out and starts
						// taskMusicPuzzle.
						isExit = true;
						gameCore.taskManager.SetNextTask(gameCore.taskMusicPuzzle);
						return TaskReturnVal.ExitTask;
					}
					break;
			}

			return TaskReturnVal.None;
		}

		//描画
		public void Render()
		{
			gameCore.uiTitle.Draw();

			gameCore.effectSprite2D.Begin();

			//ハイスコア・前回スコア描画
			if(dispScore)
			{
				float x = 0.0f, y = 0.0f;
				string str1 = "HIGH SCORE : ";
				// Right-aligns each label so it ends at x 420, with its value after it; D8
				// zero-pads to eight digits, so 1234 draws as 00001234.
				x = 420 - gameCore.fontDictionary.GetTextWidth(str1);
				y = 0;
				//フォント描画
				gameCore.fontDictionary.Render(x, y, str1 + highScore.ToString("D8"));
				//前回スコア描画
				string str2 = "LAST GAME SCORE : ";
				x = 420 - gameCore.fontDictionary.GetTextWidth(str2);
				y = 36;
				//フォント描画
				gameCore.fontDictionary.Render(x, y, str2 + lastGameScore.ToString("D8"));


				//著作権描画
				string str3 = "2014 SAMPLE GAMES";
				x = 420 - gameCore.fontDictionary.GetTextWidth(str3);
				y = 500;
				//フォント描画
				gameCore.fontDictionary.Render(x, y, str3);
			}

			gameCore.effectSprite2D.End();
			gameCore.pointer.Draw();

			//フェード
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// While TaskManager fades, a black quad covers the whole virtual screen, with the
				// same alpha in every colour argument: it rises from 0 to 1 on fade-out and falls
				// back on fade-in.
				float alpha = gameCore.taskManager.GetFadeParam();
				gameCore.effectColor2D.Begin();
				gameCore.effectColor2D.Render(0, 0, GameCore.virtualScreenWidth, GameCore.virtualScreenHeight, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha);
				gameCore.effectColor2D.End();
			}
		}

		//スコアを設定する
		public void SetScore(int score)
		{
			// Only a higher score replaces highScore; with highScore 500, a score of 300 only sets
			// lastGameScore to 300.
			if (highScore < score)
			{
				//ハイスコアを上書き
				highScore = score;
			}
			lastGameScore = score;
			//セーブファイルに保存する
			gameCore.storage.SetData(8, highScore);
			gameCore.storage.Write();
		}

		/*--------------------------------------------------------------
		 * 状態処理
		 * ------------------------------------------------------------*/
		private void EnterMenu()
		{
			status = Status.Menu;
		}

		//操作説明に遷移
		private void EnterControl()
		{
			status = Status.Control;
		}

		//終了
		private void EnterExit()
		{
			status = Status.Exit;
			// Chooses music 0 for the puzzle task before Update hands control to it.
			gameCore.taskMusicPuzzle.SetMusicNo(0);
		}

		private void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			GameCore gameCore = GameCore.GetInstance();
			//ユーザーインターフェース名
			string name = userinterface.name;

			//コマンド
			if (message == UserInterfaceMessage.Command)
			{
				//タイトル－開始
				if (name == "toStart")
				{
					// A blinking button sends Command twice: param1 0 when tapped and param1 1
					// when its 30-frame blink ends. The first only locks input in the Control
					// state; the second starts the game.
					if (param1 == 0)
					{
						EnterControl();
					}
					else
					{
						EnterExit();
					}
				}
				//タイトル－あそびかた
				else if (name == "toInstruction")
				{
					if (param1 == 0)
					{
						EnterControl();
					}
					else
					{
						// After the blink, the task returns to Menu so taps work again, replaces
						// the title items with the first instruction page and hides the scores.
						EnterMenu();
						gameCore.uiTitle.SetStatus("toStart", UserInterfaceStatus.None);
						gameCore.uiTitle.SetStatus("toInstruction", UserInterfaceStatus.None);
						gameCore.uiTitle.SetStatus("text1", UserInterfaceStatus.None);
						gameCore.uiTitle.SetStatus("instruction1", UserInterfaceStatus.Show);
						gameCore.uiTitle.SetStatus("text2", UserInterfaceStatus.Show);
						dispScore = false;
					}
				}
				//遊び方その１
				else if (name == "instruction1")
				{
					gameCore.uiTitle.SetStatus("instruction1", UserInterfaceStatus.None);
					gameCore.uiTitle.SetStatus("instruction2", UserInterfaceStatus.Show);

				}
				//遊び方その２
				else if (name == "instruction2")
				{
					// The last page restores the title items and the score display that Start set
					// up.
					gameCore.uiTitle.SetStatus("toStart", UserInterfaceStatus.Show);					
					gameCore.uiTitle.SetStatus("toInstruction", UserInterfaceStatus.Show);
					gameCore.uiTitle.SetStatus("text1", UserInterfaceStatus.Show);
					gameCore.uiTitle.SetStatus("instruction2", UserInterfaceStatus.None);
					gameCore.uiTitle.SetStatus("text2", UserInterfaceStatus.None);
					dispScore = true;
				}
			}
		}
	}
}
