// タイトルへ戻るときの理由 (DP_main.end_task_mode)
public enum GameTask
{
	LOAD_2_TITLE = 0,		// タイムオーバー → タイトル画面
	STAGE_2_TITLE = 1,		// ステージクリア → ステージ選択
	PROGRAM_2_TITLE = 2		// プログラム開始 → ロゴ
}
