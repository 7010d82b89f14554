using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace VelvaDex
{
	/*--------------------------------------------------------------
	 * 定義
	 * ------------------------------------------------------------*/
	//タスクマネージャーの状態
	public enum TaskManagerStatus
	{
		None,		//何もしていない
		FadeIn,		//フェードイン
		FadeOut,	//フェードアウト
	}
	//タスクマネージャーの戻り値
	public enum TaskManagerReturnVal
	{
		None,
		Exit,		//アプリケーションを終了する
	}
	//タスクの戻り値
	public enum TaskReturnVal
	{
		None,		//なし
		ExitApp,	//アプリケーションを終了する
		/// <summary>
		/// Returned by a task when it has chosen its next task with SetNextTask and is finished.
		/// </summary>
		ExitTask,	//タスクを終了する
	}

	/*--------------------------------------------------------------
	 * タスクのインターフェース
	 * ------------------------------------------------------------*/
	public interface TaskBase
	{
		//開始処理
		void Start();

		//終了処理
		void End();

		//更新
		TaskReturnVal Update();

		//描画
		void Render();
	}
}

namespace VelvaDex
{
	/*--------------------------------------------------------------
	 * タスクマネージャー
	 * ------------------------------------------------------------*/
	public class TaskManager
	{
		private TaskBase task = null;		//現在のタスク
		private TaskBase nextTask = null;	//次のタスク
		private TaskManagerStatus status = TaskManagerStatus.None;	//状態
		private int fadeFrame = 0;			//フェードのフレーム数
		private int fadeFrameCnt = 0;		//フェードの経過フレーム

		//コンストラクタ
		public TaskManager(TaskBase task, int fadeFrame)
		{
			this.task = task;
			this.fadeFrame = fadeFrame;
			this.task.Start();
			EnterFade(TaskManagerStatus.FadeIn);
		}

		//更新
		public TaskManagerReturnVal Update()
		{
			TaskReturnVal ret = task.Update();
			if (ret == TaskReturnVal.ExitApp)
			{
				return TaskManagerReturnVal.Exit;
			}
			// The task that asked to end keeps being updated while the screen fades out.
			if (ret == TaskReturnVal.ExitTask)
			{
				EnterFade(TaskManagerStatus.FadeOut);
				return TaskManagerReturnVal.None;
			}

			if (status != TaskManagerStatus.None)
			{
				fadeFrameCnt++;
				if (fadeFrameCnt >= fadeFrame)
				{
					//フェードアウトが終わったら次のタスクへ
					if (status == TaskManagerStatus.FadeOut)
					{
						task.End();
						task = nextTask;
						nextTask = null;
						task.Start();
						EnterFade(TaskManagerStatus.FadeIn);
					}
					else
					{
						status = TaskManagerStatus.None;
					}
				}
			}
			return TaskManagerReturnVal.None;
		}

		//描画
		public void Render()
		{
			task.Render();
		}

		//次のタスクを設定
		public void SetNextTask(TaskBase task)
		{
			nextTask = task;
		}

		public TaskManagerStatus GetStatus()
		{
			return status;
		}

		/// <summary>
		/// Alpha of the black fade quad: 0 to 1 while fading out, 1 to 0 while fading in.
		/// </summary>
		public float GetFadeParam()
		{
			float rate = (float)fadeFrameCnt / fadeFrame;
			if (status == TaskManagerStatus.FadeIn)
			{
				return 1.0f - rate;
			}
			return rate;
		}

		private void EnterFade(TaskManagerStatus status)
		{
			this.status = status;
			fadeFrameCnt = 0;
		}
	}
}
