namespace VelvaDex
{
	/// <summary>
	/// Loading task: loads one file of each asset kind a frame while drawing a progress bar, then
	/// builds the title layout and the effect pools and sets the next task to taskTitle.
	/// </summary>
	public class TaskAssetCreate : TaskBase
	{
		//真なら終了
		private bool isExit = false;
		//ゲームのシングルトン
		private GameCore gameCore = GameCore.GetInstance();

		//開始処理
		public void Start()
		{
			isExit = false;
		}

		//終了処理
		public void End()
		{
		}

		//更新
		public TaskReturnVal Update()
		{
			if (isExit)
			{
				return TaskReturnVal.None;
			}

			//読み込み
			gameCore.assetTexture2D.Load();
			gameCore.assetModel.Load();
			gameCore.assetSound.Load();
			gameCore.assetBgm.Load();

			if (gameCore.assetTexture2D.LoadComplete() && gameCore.assetModel.LoadComplete() &&
				gameCore.assetSound.LoadComplete() && gameCore.assetBgm.LoadComplete())
			{
				// The title's buttons look their textures up, so the layout is built once they are
				// loaded.
				gameCore.uiTitle = new UserInterfaceSet("/Application/resources/ui/title.xml");
				gameCore.gameObjectSet.Initialize();

				isExit = true;
				gameCore.taskManager.SetNextTask(gameCore.taskTitle);
				return TaskReturnVal.ExitTask;
			}

			return TaskReturnVal.None;
		}

		//描画
		public void Render()
		{
			//読み込みの進み具合
			float rate = (gameCore.assetTexture2D.LoadProcess() + gameCore.assetModel.LoadProcess() +
				gameCore.assetSound.LoadProcess() + gameCore.assetBgm.LoadProcess()) / 4.0f;

			gameCore.effectColor2D.Begin();
			// A 640-pixel bar across the middle of the screen, filled from the left.
			gameCore.effectColor2D.Render(160, 264, 160 + 640 * rate, 280, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);

			//フェード
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				float alpha = gameCore.taskManager.GetFadeParam();
				gameCore.effectColor2D.Render(0, 0, GameCore.virtualScreenWidth, GameCore.virtualScreenHeight, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha, 0, 0, 0, alpha);
			}
			gameCore.effectColor2D.End();
		}
	}
}
