/*
 * Top-level sequencer: the first Update starts a server connection coroutine and then waits.
 * server_callback initializes the utility objects, sets the banner, and enters the title task.
 * Later frames refresh touch input on DP_util, send _update to the current task, and, once
 * set_end_taskflag is called, send _destroy and switch between the title and game-main tasks.
 * Tasks are looked up by scene object name and driven through SendMessage.
 */
using UnityEngine;

public class DP_main : MonoBehaviour 
{
	const int MAIN_SEQUENCE_INITIALIZE = 0;
	const int MAIN_SEQUENCE_TITLE = 1;
	const int MAIN_SEQUENCE_GAMEMAIN = 2;
	const int MAIN_SEQUENCE_WAIT = 3;
	
	public string script_EzG_top;
	
	int main_sequence;
	
	bool end_task;
	public int end_task_mode;
	
	GameObject task;
	GameObject _Util;
	public int _stage;
	public bool sound_play_flag;
	
	void Start () 
	{
		main_sequence = MAIN_SEQUENCE_INITIALIZE;
		
		Application.targetFrameRate = 30;
		

		sound_play_flag = false;
	}
	
	void init_task()
	{
		switch(main_sequence)
		{
			// INITIALIZE and WAIT match no case here; init_task is reached only after the sequence
			// is set to TITLE or GAMEMAIN.
			case MAIN_SEQUENCE_TITLE:
				task = GameObject.Find("DPS_Title");
				break;
			case MAIN_SEQUENCE_GAMEMAIN:
				task = GameObject.Find("DPS_GameMain");
				break;
		}
		
		
		end_task = false;
		task.SendMessage("_initialize");
	}
	
	void Update()
	{
		// サーバーからの通信を受ける前
		if (main_sequence == MAIN_SEQUENCE_INITIALIZE) {
			
			StartCoroutine(GameData.ServerData.Instance.StartServerConnect(server_callback, 1));//サーバー通信
			// Switching to WAIT at once ensures the connection coroutine starts only once; Update
			// then does nothing until server_callback changes the sequence.
			main_sequence = MAIN_SEQUENCE_WAIT;
			return;
		}
		
		// 通信を受けた後
		if (main_sequence == MAIN_SEQUENCE_WAIT) {
			
		} else {
			// Touch is refreshed before the task update, so the task sees this frame's input.
			_Util.SendMessage("set_touch_point_and_trigger");
			task.SendMessage("_update");
			check_endtask();
		}
	}
	
	public void server_callback() {

		GameData.ServerData.Instance.connect_parse();

		
		if (GameData.ServerData.banner_img != null) {
			
			StartCoroutine(GraphicsUTIL.GraphicsManager.LoadTexWebBanner("bunner/", GameData.ServerData.banner_img[0], false));
			
		}
		
		// _Util is assigned here, so the non-WAIT branch of Update must not run before this
		// callback has run.
		_Util = GameObject.Find("DP_util");
		_Util.SendMessage("_initialize");
		GameObject.Find("Script_GrpUtil").SendMessage("_initialize");
		
		if (GameData.ServerData.banner_img != null) {
			// banner_url[0] is read whenever banner_img is non-null.
			_Util.GetComponent<DP_util>().BannerUrlSet(GameData.ServerData.banner_url[0]);
		} else {
			_Util.GetComponent<DP_util>().BannerUrlSet("http://www.yahoo.co.jp");
			GraphicsUTIL.GraphicsManager.banner_load_flag = false;
		}
		end_task_mode = (int)GameTask.PROGRAM_2_TITLE;
		main_sequence = MAIN_SEQUENCE_TITLE;
		init_task();
		
		
	}
	
	
	void check_endtask()
	{
		if(end_task)
		{
			task.SendMessage("_destroy");
			
			// Each finished task hands over to the other: title becomes game main and game main
			// becomes title.
			switch (main_sequence)
			{
				case MAIN_SEQUENCE_TITLE:
					main_sequence = MAIN_SEQUENCE_GAMEMAIN; 
					break;
				case MAIN_SEQUENCE_GAMEMAIN:
					main_sequence = MAIN_SEQUENCE_TITLE;
					break;
			}
			
			init_task();
		}
	}
	
	public void set_end_taskflag()
	{
		end_task = true;
	}
	
	
	void OnGUI() {
	}
}
