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
