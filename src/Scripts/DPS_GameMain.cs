/*
 * Runs one stage of a sliding-tile puzzle as a frame-driven state machine keyed on game_sequence.
 * _initialize reads the stage number from DP_main, picks the grid size, time limit and starting
 * layout, builds the scene from prefabs and enters the stage-start state, so it must run before
 * _update. Each _update call copies the touch position from DP_util, measures seconds since
 * start_time and calls the controller for the current state. Each controller moves the sequence
 * on: start banner and logo fade, then play, then either stage clear and gallery or time over,
 * ending in a state that sends set_end_taskflag to DP_main every frame. The banner and fade
 * counters are shared by all the animations and reset at each hand-off, and start_time is reset at
 * each transition so path_time measures only the current phase. DP_main.sound_play_flag gates
 * every sound request, with true meaning muted.
 */
using UnityEngine;

/// <summary>
/// スライドパズル「まったりスライド」
/// ゲームシークエンス制御用
/// </summary>
public class DPS_GameMain  : MonoBehaviour {
	//////////////////////////////////////////////////////////
	//定数
	//////////////////////////////////////////////////////////
	//ゲームステート
	private const int GAME_SEQUENCE_INITIALIZE = 0;
	private const int GAME_SEQUENCE_STAGE_START = 1;
	private const int GAME_SEQUENCE_MAINLOOP = 2;
	private const int GAME_SEQUENCE_STAGE_CLEAR = 3;
	private const int GAME_SEQUENCE_GALLERY = 4;
	/// <summary>
	/// Terminal states: _update sends set_end_taskflag to DP_main on every frame spent in either of
	/// them, since nothing in this class moves the sequence on from here.
	/// </summary>
	private const int GAME_SEQUENCE_GALLERY_END = 5;
	private const int GAME_SEQUENCE_TIMEOVER = 6;
	private const int GAME_SEQUENCE_TIMEOVER_END = 7;
	//ステージスタート
	private const float STAGE_START_TIME = 2.0f;				//ステージスタート時間
	private const float STAGE_CLEAR_TIME = 2.0f;				//ステージクリア時間
	/// <summary>
	/// Seconds after entering the time-over phase (or in gallery_controll) before the pulsing tap
	/// prompt appears and taps are accepted; measured from the start_time reset made at entry.
	/// </summary>
	private const float STAGE_CLEAR_BEFORE_TAP = 2.0f;		//ステージギャラリーまでの時間

	/// <summary>
	/// Board edge in pixels, divided by the grid size to get the cell span: 418 / 3 ≈ 139.33 for
	/// stage 1 and 418 / 5 = 83.6 for stage 3.
	/// </summary>
	private const int GAMESCREEN_SIZE = 418;					//ゲームスクリーンサイズ

	/// <summary>
	/// Left and top of the sound button's hit box in touch coordinates. The value of SOUND_BUTTON_X
	/// (10) is also stored in button_no to mark the sound button as held, and is the left edge of
	/// the gallery's first button.
	/// </summary>
	private const int SOUND_BUTTON_X = 10;
	private const int SOUND_BUTTON_Y = 670;

	/// <summary>
	/// Local position given to every sound-button image; the four images share x and y and differ
	/// only in z.
	/// </summary>
	private const int SOUND_IMG_X = 205;
	private const int SOUND_IMG_Y = -325;
	/// <summary>
	/// Width and height of the sound hit box: with strict comparisons the touch must lie between 10
	/// and 61 in x and between 670 and 721 in y.
	/// </summary>
	private const int SOUND_IMG_W = 51;
	private const int SOUND_IMG_H = 51;

	/// <summary>
	/// Used both as the per-frame step, in units, of the banner slides and as the number of frames
	/// banner_x_move_draw holds the banner before shrinking it.
	/// </summary>
	private const int MOVE_STOP_TIME = 20;

	//▼▼▼シーン終了演出▼▼▼
	private const float GAMEOVER_SCALE_COUNT_NUM = 0.3f;
	/// <summary>
	/// Time-over banner squash: each frame scale_y drops by 0.03 and scale_count rises by 0.3 until
	/// scale_y reaches 0.8 (about seven frames); scale_count then restarts from 2.0 and both run
	/// back until scale_y is 1 again.
	/// </summary>
	private const float GAMEOVER_SCALE_Y_NUM = 0.03f;
	private const float GAMEOVER_SCALE_Y_MAX = 0.8f;
	private const float GAMEOVER_SCALE_COUNT_MAX = 2.0f;

	//////////////////////////////////////////////////////////
	//メンバ変数
	//////////////////////////////////////////////////////////
	//シークエンス
	private int game_sequence ;							//ゲームシークエンス文

	/// <summary>
	/// Found by name in _initialize; supplies the per-frame touch position and drag amounts, builds
	/// the scene prefab and formats the two-digit panel names.
	/// </summary>
	private GameObject _Util = null ;						//ユーティリティ
	/// <summary>
	/// Source of the stage number and of the shared sound_play_flag and end_task_mode, and receiver
	/// of set_end_taskflag.
	/// </summary>
	private GameObject _Main = null ;						//メイン

	// ゲームオブジェクト
	public GameObject scene_prefab;					//シーンプレハブ
	/// <summary>
	/// Only the prefab for the current stage is instantiated, placed under PageScroll and renamed
	/// "stage".
	/// </summary>
	public GameObject stage1_prefab;				//ステージ１プレハブ
	public GameObject stage2_prefab;				//ステージ２プレハブ
	public GameObject stage3_prefab;				//ステージ３プレハブ
	/// <summary>
	/// Root of everything the controllers move; every Find path is relative to it, and _destroy
	/// destroys it.
	/// </summary>
	private GameObject scene_object = null;			//シーンオブジェクト

	//▼▼▼ゲーム進行管理関係▼▼▼
	private int stage ;					//ステージ情報
	/// <summary>
	/// Set only by check_panel after a completed slide; when true, panel_controll shows the
	/// finished picture and enters the stage-clear state.
	/// </summary>
	private bool clear_flag = false;					//クリア判定

	/// <summary>
	/// Seconds since start_time, recomputed at the top of every _update; set_timebar clamps it to
	/// max_time.
	/// </summary>
	private float path_time;
	/// <summary>
	/// Tap tracking for the tap prompts: becomes true on any frame with a finger down, and a
	/// release while it is true counts as a tap.
	/// </summary>
	private bool touch;
	/// <summary>
	/// Screen touch position copied from DP_util each frame; the code treats (-1, -1) as a release
	/// and any pair of negative values as no finger down. panel_controll shifts it into board
	/// coordinates and back again.
	/// </summary>
	private int tmp_touchX;
	private int tmp_touchY;
	//▼▼▼パネル管理関係▼▼▼
	private int panel_numX;
	private int panel_numY;
	private float panel_spanX;
	private float panel_spanY;
	/// <summary>
	/// Row-major grid: panel_code[row * panel_numX + col] is the tile in that cell and 0 is the
	/// single empty cell. Tiles run from 1 to the cell count minus 1, so the number equal to the
	/// cell count never appears.
	/// </summary>
	private int[] panel_code ;
	/// <summary>
	/// Tile under the finger while it is held, 0 when no finger is down; a new grab is only taken
	/// while it is 0.
	/// </summary>
	private int get_panel;
	/// <summary>
	/// Tile being dragged or snapping; it stays set after release until the tile reaches a full
	/// span or comes back to zero offset.
	/// </summary>
	private int slid_panel;
	private int slid_panelX;
	private int slid_panelY;
	/// <summary>
	/// Which orthogonal neighbour of the grabbed cell is empty. With one empty cell at most one is
	/// true; all false means the tile cannot move.
	/// </summary>
	private bool slide_up = false;
	private bool slide_down = false;
	private bool slide_right = false;
	private bool slide_left = false;
	/// <summary>
	/// Drag offset of slid_panel from its cell in pixels, positive toward a higher column or row;
	/// held at zero in blocked directions and capped at one span in the open one.
	/// </summary>
	private float panel_move_x;
	private float panel_move_y;
	/// <summary>
	/// Starting layouts for stages 1 to 3, with 0 as the empty cell; the solved form is 1, 2, 3 ...
	/// in order with the blank last, which is what check_panel tests.
	/// </summary>
	private int[] panel_setup1 = new int[]{0,2,3,
	                                     1,8,5,
	                                     4,7,6};
	private int[] panel_setup2 = new int[]{1, 2, 4, 0,
	                                        6, 7, 3, 8,
	                                        5,14,10,12,
	                                        9,13,11,15};
	private int[] panel_setup3 = new int[]{1, 8, 2, 3, 5,
	                                      11, 6, 9, 4,10,
	                                      16, 7,13,19,14,
	                                      21,12,18,24,15,
	                                       0,17,22,23,20};
	//▼▼▼時間設定管理▼▼▼
	private float max_time;
	/// <summary>
	/// Time base for path_time; reset at each sequence transition, so the time limit counts from
	/// the end of the start animation rather than from _initialize.
	/// </summary>
	private float start_time;

	/// <summary>
	/// Which on-screen button is held: 0 none, 1 and 2 the gallery buttons, SOUND_BUTTON_X the
	/// sound button. Actions fire when a release is seen while this is still set.
	/// </summary>
	private int button_no = 0;
	private HF_soundutil _Sound;						//サウンドユーティリティクラス


	/// <summary>
	/// Flipped each time the sound button is released; within this class it is only written and
	/// logged.
	/// </summary>
	private bool sound_change_flag	= false;			//ボタンが押されたか

	private int sound_button_wait = 0;					//ボタンが押されたスパンをとる

	/// <summary>
	/// Makes the low-time sound start only once per stage, when the bar first drops to 20% or less.
	/// </summary>
	private bool rest_time_flag;

	//▼▼▼リンクバナー座標▼▼▼
	private int banner_xy = 0;							//初期の座標指定


	/// <summary>
	/// Marks that the current banner animation has finished; the controllers then run their next
	/// step instead of calling the banner function.
	/// </summary>
	private bool banner_move_flag = false;				//バナーの移動が一時停止したかどうか
	/// <summary>
	/// Frames counted after the horizontal banner stops, before it starts to shrink.
	/// </summary>
	private int move_stop_cnt = 0;						//開始終了の一時停止
	/// <summary>
	/// Vertical scale of the stage-start banner while it shrinks, lowered by 0.1 per frame.
	/// </summary>
	private float banner_scale_cnt = 1.0f;
	/// <summary>
	/// Set when the sliding banner reaches its rest position at the origin.
	/// </summary>
	private bool banner_stop_flag	= false;
	/// <summary>
	/// Banner opacity, raised by 0.05 per frame by the banner functions and reset to 0 at each
	/// hand-off.
	/// </summary>
	private float banner_alpha_cnt = 0.0f;

	//▼▼▼ゲームオーバー▼▼▼

	private bool scale_flag = false;
	/// <summary>
	/// False while the time-over banner is squashing, true while it springs back.
	/// </summary>
	private bool scale_change_flag = false;
	/// <summary>
	/// Together with scale_count and scale_x_count this drives the squash: vertical scale, a
	/// downward offset factor of 20 units per count, and a horizontal stretch of 0.005 per count.
	/// </summary>
	private float scale_y = 1.0f;
	private float scale_count = 0.0f;
	private int scale_x_count = 0;
	private int test_count_2 = 0;

	//▼▼▼ステージクリアフェード処理▼▼▼

	private bool fade_flag = false;
	private bool fade_change_flag = false;
	/// <summary>
	/// Logo opacity for the fades: climbs 0.1 per frame to 2.0, then falls back to 0, about 20
	/// frames each way; fade_flag marks the falling half.
	/// </summary>
	private float fade_count = 0.0f;

	/*****************************************************************
	 * 初期化処理
	 *****************************************************************/
	public void _initialize()
	{
		// Both objects are looked up by name, so they must exist before this runs; every step
		// below uses them.
		_Util = GameObject.Find("DP_util");
		_Main = GameObject.Find("DP_main");

		// Stages 1 to 3 are the ones configured below; the stage picks grid size, time limit,
		// layout and prefab.
		stage = _Main.GetComponent<DP_main>()._stage ;				//Mainのステージ情報をもらう

		clear_flag = false;							//とりあえず初期化ゃね

		//ルール設定
		//ステージ情報に応じてパネル数変更
		switch(stage){
		// Example: stage 2 gives a 4×4 grid, 20 seconds, and a cell span of 418 / 4 = 104.5.
		case 1:
			panel_numX =3;
			panel_numY =3;
			max_time = 10.0f;
			break;
		case 2:
			panel_numX =4;
			panel_numY =4;
			max_time = 20.0f;
			break;
		case 3:
			panel_numX =5;
			panel_numY =5;
			max_time = 30.0f;
			break;
		default:
			break;
		}
		// Cell size in pixels, used both to place tiles and to turn touch positions into cells.
		panel_spanX = (float)GAMESCREEN_SIZE / panel_numX;
		panel_spanY = (float)GAMESCREEN_SIZE / panel_numY;
		panel_code = new int[panel_numX*panel_numY];

		//パネル情報のステージ情報宛読み込み
		for(int i=0; i<panel_numX*panel_numY; i++){
			// Element-by-element copy, so slides change panel_code and leave the panel_setup table
			// as it was.
			switch(stage){
			case 1:
				panel_code[i]=panel_setup1[i];
				break;
			case 2:
				panel_code[i]=panel_setup2[i];
				break;
			case 3:
				panel_code[i]=panel_setup3[i];
				break;
			default:
				break;
			}
		}
		//パネル初期化
		set_screen();				//スクリーンの初期化（プレハブ読み込み＋初期パネル配置）
		// Nothing is grabbed or animating at the start.
		get_panel = 0;
		slid_panel = 0;
		// Provisional; stage_start_controll resets it when play begins.
		start_time = Time.time;

		//ゲームシーケンスをステージスタート状態に
		game_sequence =GAME_SEQUENCE_STAGE_START ;

		//サウンドボタン初期化
		button_no = 0;

		//サウンドセットアップ
		_Sound = GameObject.Find ("HF_soundutil").GetComponent("HF_soundutil") as HF_soundutil;
		// Must be initialised before the stage BGM request that follows, track 3 + (stage - 1),
		// i.e. 3, 4 or 5.
		_Sound._initialize();

		//ステージ開始で3+NEKO_BGMステージX
		Play_BGM(0,3+(stage-1));

		//残り時間開始
		rest_time_flag = false;
	}

	/*****************************************************************
	 * 画面初期化
	 *****************************************************************/
	private void set_screen(){
		// Builds the scene root through DP_util, attaches the stage prefab, lays out the tiles and
		// moves every overlay to its starting spot.
		GameObject tmp_object = null;

		//画面のプレハブ読み込み
		scene_object = _Util.GetComponent<DP_util>().init_prefab(scene_prefab);

		//ステージ情報で読み込むプレハブを変更
		switch(stage){
		case 1:
			tmp_object=(GameObject)Instantiate(stage1_prefab);
			break;
		case 2:
			tmp_object=(GameObject)Instantiate(stage2_prefab);
			break;
		case 3:
			tmp_object=(GameObject)Instantiate(stage3_prefab);
			break;
		default:
			break;
		}

		//読み込んだプレハブの初期位置決め＋親子関係
		tmp_object.transform.parent = scene_object.transform.Find("PageScroll");
		// The name must be "stage": every panel, highlight and image lookup goes through
		// PageScroll/stage/.
		tmp_object.name = "stage";
		tmp_object.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		tmp_object.transform.localPosition=new Vector3(208.0f,226.0f,1.0f);

		//パネル設定
		set_panel();

		//ギャラリーボタン
		scene_object.transform.Find("PageScroll/stage/C00").gameObject.active = false;

		//▼▼▼バナー演出用▼▼▼
		scene_object.transform.Find("PageScroll/stage/img2").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		// Overlays not in use yet are deactivated or parked at x 1024, the position used
		// throughout this class for objects not in use.
		scene_object.transform.Find("PageScroll/area_0/sc_touch").gameObject.active = false;
		scene_object.transform.Find("PageScroll/area_0/button1").gameObject.active = false;
		scene_object.transform.Find("PageScroll/area_0/button2").gameObject.active = false;
        // banner00 starts at x 500, the move_start_x that stage_start_controll passes to
        // banner_x_move_draw, so its slide begins from here.
        scene_object.transform.Find("PageScroll/area_0/banner00").localPosition=new Vector3(500.0f,0.0f,0.0f);
		// banner01 starts at y 420; banner_y_move_draw moves it straight to the origin when the
		// stage-clear state begins.
		scene_object.transform.Find("PageScroll/area_0/banner01").localPosition=new Vector3(0.0f,420.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/banner02").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/time00").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/time01").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/logo01").localPosition=new Vector3(1024.0f,0.0f,0.0f);
	}
	/// <summary>
	/// Redraws the whole board from panel_code: first parks every panel numbered 1 up to the cell
	/// count at x 1024, then puts each tile found in panel_code at its cell. The panel numbered
	/// equal to the cell count is never in panel_code, so it stays parked until the clear.
	/// </summary>
	private void set_panel(){
		//テーブル情報をパネル情報に当てこむ
		//全パネルを初期位置へ
		for(int put_panel=0; put_panel<panel_numX*panel_numY;put_panel++)
		{
			set_panelOne(put_panel+1,1024.0f,0);
		}

		//数値にあわせてパネル移動
		for(int ny=0; ny<panel_numY;ny++){
			for(int nx=0; nx<panel_numX;nx++){
				// The tile at column nx, row ny goes to (-nx * span, -ny * span); in stage 1 the
				// cell at column 2, row 1 sits at about (-278.7, -139.3).
				int pc=panel_code[ny*panel_numX+nx];
				if(pc != 0)
				{
					//spanX,spanYだけずらしていく
					set_panelOne(pc,-(nx*panel_spanX),-(ny*panel_spanY));
				}
			}
		}
	}
	//パネル1枚の位置決め
	private void set_panelOne(int panel_no,float x_pos,float y_pos){

		//2ケタの数字型にしてもらう
		string num2 = _Util.GetComponent<DP_util>().set_string_num_by_digited(2,panel_no);

		//パネル取得
		Transform panel00 = scene_object.transform.Find("PageScroll/stage/P"+num2);

		//▼▼パネル動かす処理
		panel00.localPosition=new Vector3(x_pos,y_pos,1);
		//▲▲パネル動かす処理
	}
	/*****************************************************************
	 * 毎ループ処理
	 *****************************************************************/
	public void _update()
	{
		// Read fresh each frame; every controller compares against these values, and
		// panel_controll shifts them temporarily.
		tmp_touchX =(int)_Util.GetComponent<DP_util>().touch_x;
		tmp_touchY =(int)_Util.GetComponent<DP_util>().touch_y;
		//タイムパス
		path_time = Time.time - start_time;
		//リンクバナー管理から取得

		_Util.GetComponent<DP_util>().linkbanner_controll();
		//シークエンスを見てメソッド呼び分け
		switch(game_sequence){
		// Each controller decides the next state itself by assigning game_sequence.
		case GAME_SEQUENCE_STAGE_START:
			stage_start_controll();
			break;
		// Tile handling runs before the time bar in the same frame, and both use the path_time
		// computed above.
		case GAME_SEQUENCE_MAINLOOP:
			panel_controll();
			set_timebar();
			break;
		case GAME_SEQUENCE_STAGE_CLEAR:
			//ステージクリア処理（スタート+2秒）
			stage_clear_controll();
			break;
		case GAME_SEQUENCE_GALLERY:
			//ステージギャラリー
			gallery_controll_Neko();
			break;
		case GAME_SEQUENCE_GALLERY_END:
			//ゲーム終了
			_Main.SendMessage("set_end_taskflag");
			break;
		case GAME_SEQUENCE_TIMEOVER:
			//タイムオーバー処理フリー
			time_over_controll();
			break;
		case GAME_SEQUENCE_TIMEOVER_END:
			//タイムオーバー終了
			_Main.SendMessage("set_end_taskflag");
			break;
		default:
			break;
		}
	}

	/*****************************************************************
	 * メソッド定義ゾーン
	 *****************************************************************/

	//▼▼▼リンクバナー座標移動▼▼▼
	private void banner_x_move_draw(string name,int move_num,int move_start_x,int move_end_x)
	{
		// Slides a banner from x = move_start_x to 0 by move_num per frame, holds it, then
		// flattens it vertically and sets banner_move_flag. Opacity rises 0.05 per frame only
		// while the banner is still 180 or more from rest; from 500 in steps of 20 that is 17
		// frames, ending at 0.85.
		if(move_start_x-banner_xy >= 180)
		{
			banner_alpha_cnt += 0.05f;
			if(banner_alpha_cnt >= 1.0f)
			{
				banner_alpha_cnt = 1.0f;
			}
			scene_object.transform.Find(name).GetComponent<UIButton>().SetColor(new Color(1,1,1,banner_alpha_cnt));
		}

			if(banner_stop_flag == false)
			{
				banner_xy += move_num;
				// With 500 and 20 the banner is drawn at 480, 460 ... 0 over 25 frames; the next
				// step would go negative, so it is pinned at 0 and stopped.
				if(move_start_x - banner_xy >=0)
				{
					scene_object.transform.Find(name).localPosition=new Vector3(move_start_x-banner_xy,0,3);
				}
				else
				{
					scene_object.transform.Find(name).localPosition=new Vector3(0,0,3);
					banner_stop_flag = true;
				}
			}
			else
			{
				// After MOVE_STOP_TIME frames of hold the y scale falls 0.1 per frame, is kept at
				// 0 for a few frames, and the animation is marked finished once the counter drops
				// below about -0.2.
				move_stop_cnt ++;
				if(move_stop_cnt >= MOVE_STOP_TIME)
				{
					banner_scale_cnt -= 0.1f;
					if(banner_scale_cnt >= 0.0f)
					{
						scene_object.transform.Find(name).localScale=new Vector3(1,banner_scale_cnt,1);
					}
					else if(banner_scale_cnt >= -0.2f)
					{
						scene_object.transform.Find(name).localScale=new Vector3(1,0,1);
					}
					else if(banner_scale_cnt >= -0.8f)
					{
						scene_object.transform.Find(name).localScale=new Vector3(1,0,1);
						banner_alpha_cnt = 0.0f;
						banner_move_flag = true;
					}
				}
			}
	}

	/// <summary>
	/// Stage-clear banner: puts it at the origin each frame and raises opacity 0.05 per frame,
	/// applied up to 1.0 (20 frames); the counter keeps climbing without changing the colour until
	/// 3.0, about 40 more frames of hold, then banner_move_flag is set.
	/// </summary>
	private void banner_y_move_draw(string name,int move_num,int move_start_y,int move_end_y)
	{
			if(banner_move_flag == false)
			{
				scene_object.transform.Find(name).localPosition=new Vector3(0,0,3);
					banner_alpha_cnt += 0.05f;
					if(banner_alpha_cnt <= 1.0f){
						scene_object.transform.Find(name).GetComponent<UIButton>().SetColor(new Color(1,1,1,banner_alpha_cnt));
					}
					else if(banner_alpha_cnt >= 3.0f)
					{
					    banner_move_flag = true;
					}
			}
	}
	/// <summary>
	/// Time-over banner: drops from y = move_start_y toward the origin by move_num per frame, then
	/// squashes and rebounds before setting banner_move_flag and banner_stop_flag. With 420 and 20
	/// it is drawn at 400, 380 ... 0, and the step that takes banner_xy to 440 ends the drop.
	/// </summary>
	private void banner_y_move_draw_stop(string name,int move_num,int move_start_y,int move_end_y)
	{
			if(banner_move_flag == false)
			{
				// banner_xy stops growing once it passes move_start_y, so during the squash it
				// stays at 440, putting the base position 20 units below the origin.
				if(move_start_y - banner_xy >= 0)
				{
					banner_xy += move_num;
				}
				if(move_start_y - banner_xy >= 0)
				{
					scene_object.transform.Find(name).localPosition=new Vector3(0,move_start_y-banner_xy,3);
				}
				else
				{
					if(scale_change_flag == false)
					{
						scale_x_count ++;
						scale_count += GAMEOVER_SCALE_COUNT_NUM;
						scale_y -= GAMEOVER_SCALE_Y_NUM;
						// Each squash frame pushes the banner 20 × scale_count below that base and
						// widens it by 0.005 per frame while flattening it.
						scene_object.transform.Find(name).localPosition=new Vector3(0,move_start_y-banner_xy-20.0f*scale_count,3);
						scene_object.transform.Find(name).localScale=new Vector3(1 + (scale_x_count * 0.005f),scale_y,1);

						// Once flattened to 0.8, scale_count jumps to 2.0 (from about 2.1) and the
						// rebound begins.
						if(scale_y <= GAMEOVER_SCALE_Y_MAX)
						{
						  scale_change_flag = true;
						  scale_count = GAMEOVER_SCALE_COUNT_MAX;
						}
					}
					else
					{
						// The rebound mirrors the squash: the offset shrinks 0.3 per frame, the
						// height grows 0.03 and the width returns.
						scale_count -= GAMEOVER_SCALE_COUNT_NUM;
						scale_y += GAMEOVER_SCALE_Y_NUM;
						scene_object.transform.Find(name).localPosition=new Vector3(0,(move_start_y-banner_xy)-20.0f*scale_count,3);
						scale_x_count --;
						scene_object.transform.Find(name).localScale=new Vector3(1 + (scale_x_count * 0.005f),scale_y,1);
						if(scale_y >= 1.0f)
						{
							// At full height all squash state is reset for the next use and the
							// banner is marked finished; time_over_controll then pins it at the
							// origin.
							scale_y =1.0f;
							scale_change_flag = false;
							scale_flag = false;
							scale_count = 0.0f;
							scale_x_count = 0;
							banner_stop_flag = true;
						    banner_move_flag = true;
						}
					}
				}
			}
	}

	//▼▼▼ステージスタート処理▼▼▼
	private void stage_start_controll()
	{
		// First slides banner00 in and shows stage/img; once the banner has finished, fades logo01
		// up and down, and when the fade ends play starts.
		if(banner_move_flag == false)
		{
			//バナー座標移動
			banner_x_move_draw("PageScroll/area_0/banner00",MOVE_STOP_TIME,500,-500);
			scene_object.transform.Find("PageScroll/stage/img").localPosition=new Vector3(0,0,2);
		}
		else
		{
			if(fade_flag == false)
			{

				fade_count = fade_count +0.1f;
				scene_object.transform.Find("PageScroll/area_0/logo01").renderer.material.color = new Color(1,1,1,fade_count);
				scene_object.transform.Find("PageScroll/area_0/logo01").localPosition=new Vector3(0,0,5);
			    if(fade_count >= 2.0f)
				{
					fade_change_flag = true;
					fade_flag = true;
				}

			}
			else
			{
				fade_count =  fade_count -0.1f;
				scene_object.transform.Find("PageScroll/area_0/logo01").renderer.material.color = new Color(1,1,1,fade_count);
				scene_object.transform.Find("PageScroll/area_0/logo01").localPosition=new Vector3(0,0,5);
				if(fade_count <= 0.0f)
				{
					fade_count = 0.0f;
				}
				// During the fade-out the banner goes to x -500 and stage/img is parked, so both
				// are gone by the time play starts.
				scene_object.transform.Find("PageScroll/area_0/banner00").localPosition=new Vector3(-500,0,3);
				scene_object.transform.Find("PageScroll/stage/img").localPosition=new Vector3(1024,0,0);
				//タイムスタート
				if(fade_count <= 0.0f)
				{
					// The time limit starts here, after the intro, replacing the value set in
					// _initialize.
					start_time = Time.time;
					game_sequence =GAME_SEQUENCE_MAINLOOP;

					// Shared banner and fade counters are reset so the next banner animation,
					// clear or time over, starts from its initial values.
					banner_xy = 0;
					banner_move_flag = false;
					move_stop_cnt = 0;
					banner_stop_flag = false;
					banner_scale_cnt = 1.0f;
					banner_alpha_cnt = 0.0f;
					fade_flag = false;
					fade_change_flag = false;
					fade_count = 0.0f;
				}
			}
		}

		//▼▼▼ボタン処理▼▼▼
		if(tmp_touchX == -1 && tmp_touchY == -1){
			// A release after a sound-button press flips sound_change_flag and forgets the press;
			// it runs before the hit test below, on the frame the finger lifts.
			if(button_no == SOUND_BUTTON_X){
				Debug.Log("ST_SELECT:sound_change_flag = "+sound_change_flag);
				if(sound_change_flag == false)
				{
					sound_change_flag = true;
				}
				else
				{
					sound_change_flag = false;
				}
				button_no = 0;
			}
		}
		// Finger on the sound button: show the pressed image (01 with sound on, 03 when muted) at
		// z 6 and the other three at z -1, and flip DP_main.sound_play_flag only on the first
		// frame of the press, while button_no is not yet SOUND_BUTTON_X.
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < (SOUND_BUTTON_X+SOUND_IMG_W) && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < (SOUND_BUTTON_Y+SOUND_IMG_H))
		{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"*******("+tmp_touchX+" , "+tmp_touchY+")*******");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					// Muting stops the BGM; Play_BGM and Play_SE then do nothing while the flag
					// stays true.
					_Main.GetComponent<DP_main>().sound_play_flag = true;
					Stop_sound();
				}
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"("+tmp_touchX+" , "+tmp_touchY+")");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					// Unmuting restarts the stage's BGM track.
					_Main.GetComponent<DP_main>().sound_play_flag = false;
					Debug.Log(":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
					//ステージ開始で3+NEKO_BGMステージX
					Play_BGM(0,3+(stage-1));
				}
			}
		}
		else{
			// Finger elsewhere or lifted: show the idle image (00 with sound on, 02 when muted). A
			// held sound press is dropped here, so sliding off the button skips the release
			// toggle, and sliding back on flips the mute again.
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			if(button_no == SOUND_BUTTON_X){
				button_no = 0;
			}
		}
		//▲▲▲ボタン処理▲▲▲
	}

	/// <summary>
	/// Stage clear: hides the drag highlight and time bars, fades banner01 in and holds it, then
	/// fades logo01 as at stage start, shows stage/img2 and moves to the gallery with track 6.
	/// </summary>
	private void stage_clear_controll(){
		scene_object.transform.Find("PageScroll/stage/C00").gameObject.active = false;
		scene_object.transform.Find("PageScroll/area_0/time00").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/time01").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		if(banner_move_flag == false)
		{
			//バナー座標移動
			banner_y_move_draw("PageScroll/area_0/banner01",MOVE_STOP_TIME,420,-420);

		}
		else
		{
			if(fade_flag == false)
			{

				fade_count = fade_count +0.1f;
				scene_object.transform.Find("PageScroll/area_0/logo01").renderer.material.color = new Color(1,1,1,fade_count);
				scene_object.transform.Find("PageScroll/area_0/logo01").localPosition=new Vector3(0,0,5);
			    if(fade_count >= 2.0f)
				{
					fade_change_flag = true;
					fade_flag = true;
				}

			}
			else
			{
				fade_count =  fade_count -0.1f;
				scene_object.transform.Find("PageScroll/area_0/logo01").renderer.material.color = new Color(1,1,1,fade_count);
				scene_object.transform.Find("PageScroll/area_0/logo01").localPosition=new Vector3(0,0,5);
				if(fade_count <= 0.0f)
				{
					fade_count = 0.0f;
				}
				scene_object.transform.Find("PageScroll/area_0/banner01").localPosition=new Vector3(1024,0,0);
				// img2 is placed at (31, 54) for the gallery; set_screen had parked it at x 1024.
				scene_object.transform.Find("PageScroll/stage/img2").localPosition=new Vector3(31,54,2);
				//タイムスタート
				if(fade_count <= 0.0f)
				{
					// Timer, tap flag, button and banner state are reset for the gallery; the
					// stage BGM is stopped and track 6 requested, which plays only when not muted.
					start_time = Time.time;
					touch = false;
					game_sequence =GAME_SEQUENCE_GALLERY;
					button_no = 0;

					banner_xy = 0;
					banner_move_flag = false;
					move_stop_cnt = 0;
					banner_stop_flag = false;
					banner_alpha_cnt = 0.0f;
					Stop_sound();
					Play_BGM(0,6);
				}
			}
		}

		//▼▼▼ボタン処理▼▼▼
		if(tmp_touchX == -1 && tmp_touchY == -1){
			if(button_no == SOUND_BUTTON_X){
				Debug.Log("ST_SELECT:sound_change_flag = "+sound_change_flag);
				if(sound_change_flag == false)
				{
					sound_change_flag = true;
				}
				else
				{
					sound_change_flag = false;
				}
				button_no = 0;
			}
		}
		// Same sound-button handling as at stage start, except that unmuting here restarts no BGM.
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < (SOUND_BUTTON_X+SOUND_IMG_W) && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < (SOUND_BUTTON_Y+SOUND_IMG_H))
		{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"*******("+tmp_touchX+" , "+tmp_touchY+")*******");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = true;
					Stop_sound();
				}
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"("+tmp_touchX+" , "+tmp_touchY+")");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = false;
					Debug.Log(":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
				}
			}
		}
		else{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			if(button_no == SOUND_BUTTON_X){
				button_no = 0;
			}
		}
		//▲▲▲ボタン処理▲▲▲

	}
	/// <summary>
	/// Tap-to-continue prompt: after STAGE_CLEAR_BEFORE_TAP seconds it activates sc_touch and
	/// pulses its alpha, and a release that follows a press moves to GALLERY_END.
	/// </summary>
	private void gallery_controll(){
		//▼▼▼ギャラリー：バナー表示制御▼▼▼
		if(path_time > STAGE_CLEAR_BEFORE_TAP){
			scene_object.transform.Find("PageScroll/area_0/sc_touch").gameObject.active = true;
			float span = 2.0f;
			// Triangle wave with a 2-second period: alpha rises from 0 to 1 over the first second
			// and falls back over the next; path_time 2.25 gives 0.25 and 3.25 gives 0.75.
			float time = path_time % span;
			float alpha;
			if(time < span/2){
				alpha = time / (span/2);
			}else{
				alpha = (span - time) / (span/2);
			}
			scene_object.transform.Find("PageScroll/area_0/sc_touch").GetComponent<UIButton>().SetColor(new Color(1,1,1, alpha));
			//タップで終了へ
			if(tmp_touchX == -1 && tmp_touchY == -1){
				if(touch){
					game_sequence =GAME_SEQUENCE_GALLERY_END;
				}
				else
				{
					touch = false;
				}
			}
			else
			{
				touch = true;
			}
		}
		else
		{
			scene_object.transform.Find("PageScroll/area_0/sc_touch").GetComponent<UIButton>().SetColor(new Color(1,1,1, 0));
		}
	}
	/// <summary>
	/// Gallery: activates button1 and button2 every frame; button 1 opens a fixed web link, button
	/// 2 ends the scene, and the sound button works as elsewhere, with track 6 on unmute. Buttons
	/// act on release, using the button_no recorded while the finger was down.
	/// </summary>
	private void gallery_controll_Neko(){
		//▼▼▼ギャラリー：テストバナー演出▼▼▼
		scene_object.transform.Find("PageScroll/area_0/button1").gameObject.active = true;
		scene_object.transform.Find("PageScroll/area_0/button2").gameObject.active = true;

		//▼▼▼ボタン処理▼▼▼
		if(tmp_touchX == -1 && tmp_touchY == -1){
			if(button_no == 1){
				// Application.OpenURL passes the address to the platform; the early return skips
				// this frame's hit tests and icon updates.
				Application.OpenURL("http://puzzle-maker.example/");
				button_no = 0;
				return;
			}else if(button_no == 2){
				// Ending resets the fade state; GALLERY_END then makes _update send
				// set_end_taskflag every frame.
				game_sequence =GAME_SEQUENCE_GALLERY_END;
				button_no = 0;
				fade_flag = false;
				fade_change_flag = false;
				fade_count = 0.0f;
				return;
			}else if(button_no == SOUND_BUTTON_X){
				Debug.Log("ST_SELECT:sound_change_flag = "+sound_change_flag);
				if(sound_change_flag == false)
				{
					sound_change_flag = true;
				}
				else
				{
					sound_change_flag = false;
				}
				button_no = 0;
			}
		}
		// Hit boxes with exclusive bounds: button 1 covers x 11–209, button 2 x 271–469, both y
		// 596–633. Moving off both keeps the last one in button_no, so the release still fires it.
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < 210 && tmp_touchY > 595 && tmp_touchY < 634){
			button_no = 1;
		}
		if(tmp_touchX > 270 && tmp_touchX < 470 && tmp_touchY > 595 && tmp_touchY < 634){
			button_no = 2;
		}
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < (SOUND_BUTTON_X+SOUND_IMG_W) && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < (SOUND_BUTTON_Y+SOUND_IMG_H))
		{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"*******("+tmp_touchX+" , "+tmp_touchY+")*******");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = true;
					Stop_sound();
				}
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"("+tmp_touchX+" , "+tmp_touchY+")");
				// Unmuting here restarts gallery track 6.
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = false;
					Debug.Log(":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
					//ギャラリーBGM再生
					Play_BGM(0,6);
				}
			}
		}
		else{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			if(button_no == SOUND_BUTTON_X){
				button_no = 0;
			}
		}

		//▲▲▲ボタン処理▲▲▲
	}
	/// <summary>
	/// Time over: hides the highlight and bars, runs the drop-and-squash banner, then shows the
	/// pulsing tap prompt after STAGE_CLEAR_BEFORE_TAP seconds and ends the scene on a tap.
	/// </summary>
	private void time_over_controll(){
		scene_object.transform.Find("PageScroll/stage/C00").gameObject.active = false;
		scene_object.transform.Find("PageScroll/area_0/time00").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		scene_object.transform.Find("PageScroll/area_0/time01").localPosition=new Vector3(1024.0f,0.0f,0.0f);
		if(banner_move_flag == false)
		{
			//バナー座標移動
			banner_y_move_draw_stop("PageScroll/area_0/banner02",MOVE_STOP_TIME,420,-420);

		}
		else
		{
			// Pins banner02 at the origin, since the squash leaves it offset.
			scene_object.transform.Find("PageScroll/area_0/banner02").localPosition=new Vector3(0,0,3);
			// path_time counts from the time-over transition, because set_timebar reset start_time
			// then.
			if(path_time > STAGE_CLEAR_BEFORE_TAP)
			{
				scene_object.transform.Find("PageScroll/area_0/sc_touch").gameObject.active = true;
				float span = 2.0f;
				float time = path_time % span;
				float alpha;
				if(time < span/2){
					alpha = time / (span/2);
				}else{
					alpha = (span - time) / (span/2);
				}
				scene_object.transform.Find("PageScroll/area_0/sc_touch").GetComponent<UIButton>().SetColor(new Color(1,1,1, alpha));
				//タップで終了へ
				if(tmp_touchX == -1 && tmp_touchY == -1){
					// A release ends the scene only if a finger was seen first and the release is
					// not of the sound button; this test runs before the sound block below clears
					// button_no.
					if(touch && button_no != SOUND_BUTTON_X){
						game_sequence =GAME_SEQUENCE_TIMEOVER_END;

						banner_xy = 0;
						banner_move_flag = false;
						move_stop_cnt = 0;
						banner_stop_flag = false;
					}
					else
					{
						touch = false;
					}
				}
				else
				{
					touch = true;
				}
			}
			else
			{
				scene_object.transform.Find("PageScroll/area_0/sc_touch").GetComponent<UIButton>().SetColor(new Color(1,1,1, 0));
			}

		}

		//▼▼▼ボタン処理▼▼▼
		if(tmp_touchX == -1 && tmp_touchY == -1){
			if(button_no == SOUND_BUTTON_X){
				Debug.Log("ST_SELECT:sound_change_flag = "+sound_change_flag);
				if(sound_change_flag == false)
				{
					sound_change_flag = true;
				}
				else
				{
					sound_change_flag = false;
				}
				button_no = 0;
			}
		}
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < (SOUND_BUTTON_X+SOUND_IMG_W) && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < (SOUND_BUTTON_Y+SOUND_IMG_H))
		{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"*******("+tmp_touchX+" , "+tmp_touchY+")*******");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = true;
					Stop_sound();
				}
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"("+tmp_touchX+" , "+tmp_touchY+")");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = false;
					Debug.Log(":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
				}
			}
		}
		else{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			if(button_no == SOUND_BUTTON_X){
				button_no = 0;
			}
		}
		//▲▲▲ボタン処理▲▲▲
	}

	//▼▼▼ここから下はパネル操作系▼▼▼
	private void panel_controll(){
		// Both coordinates negative means no finger, which ends the grab and allows the next one;
		// a tile still snapping keeps slid_panel set.
		if(tmp_touchX < 0 && tmp_touchY < 0){
			get_panel = 0;
		}

		// Shift from screen to board coordinates, with the board origin at (32, 134); undone
		// before the sound-button test, which uses screen coordinates.
		tmp_touchX -= 32;
		tmp_touchY -= 134;
		//タッチ：ステージ内、パネルないとき
		if(get_panel == 0 && slid_panel == 0 && tmp_touchX >= 2 && tmp_touchX < 416 && tmp_touchY >= 2 && tmp_touchY < 416){

			//何枚目取得
			slid_panelX = (int)(tmp_touchX/panel_spanX);
			// Cell from board position, e.g. stage 1, board point (300, 150) → column (int)(300 /
			// 139.33) = 2, row 1. A grab starts only inside 2–415 on both axes and when no tile is
			// held or snapping; touching the empty cell grabs tile 0, which moves nothing.
			slid_panelY = (int)(tmp_touchY/panel_spanY);
			get_panel = panel_code[slid_panelY*panel_numX+slid_panelX];
			slid_panel = get_panel;
			panel_move_x = 0;
			panel_move_y = 0;
			//どっち押したか
			slide_up = false;
			slide_down = false;
			slide_left = false;
			slide_right = false;

			// Each flag needs the neighbour to exist and be empty; the bounds checks keep the
			// index inside the grid.
			if(slid_panelY > 0 && panel_code[(slid_panelY-1)*panel_numX+slid_panelX] == 0)
			{
				slide_up = true;
			}
			if(slid_panelY < panel_numY-1 && panel_code[(slid_panelY+1)*panel_numX+slid_panelX] == 0)
			{
				slide_down = true;
			}
			if(slid_panelX > 0 && panel_code[slid_panelY*panel_numX+(slid_panelX-1)] == 0)
			{
				slide_left = true;
			}
			if(slid_panelX < panel_numX-1 && panel_code[slid_panelY*panel_numX+(slid_panelX+1)] == 0)
			{
				slide_right = true;
			}
		}

		// slide_complete means the offset reached a full span, so the tile moves into the empty
		// cell; slide_return means that after release the tile came back to zero offset.
		bool slide_complete = false;
		bool slide_return = false;

		//はなしたときの定位置自動へ
		if(get_panel != 0){
			//スライド量またいだら抜けるように
			panel_move_x += _Util.GetComponent<DP_util>().slide_x;
			// While held, the per-frame drag amounts from DP_util accumulate into the offset.
			panel_move_y += _Util.GetComponent<DP_util>().slide_y;
		}
		else{
			//指はなした判定（動いたパネルあればだけど）
			if(slid_panel != 0){
				// After release the tile moves an eighth of a span per frame: past a third of a
				// span toward the empty cell it keeps going, otherwise it comes back. Stage 1
				// (span ≈ 139.33, third ≈ 46.4, step ≈ 17.4): released at +60 with slide_down it
				// runs 77.4, 94.8, 112.2, 129.6, then 147 is capped at 139.33 and completes;
				// released at +30 it goes 12.6, then -4.8 is clamped to 0 and returns.
				float return_speed = panel_spanX/8;

				if(slide_up){
					if(panel_move_y > -panel_spanY/3){
						panel_move_y += return_speed;
					}
					if(panel_move_y <= -panel_spanY/3){
						panel_move_y -= return_speed;
					}
					if(panel_move_y > 0){
						panel_move_y = 0;
					}
				}
				if(slide_down){
					if(panel_move_y > panel_spanY/3){
						panel_move_y += return_speed;
					}
					if(panel_move_y <= panel_spanY/3){
						panel_move_y -= return_speed;
					}
					if(panel_move_y < 0){
						panel_move_y = 0;
					}
				}
				if(slide_left){
					if(panel_move_x > -panel_spanX/3){
						panel_move_x += return_speed;
					}
					if(panel_move_x <= -panel_spanX/3){
						panel_move_x -= return_speed;
					}
					if(panel_move_x > 0){
						panel_move_x = 0;
					}
				}
				if(slide_right){
					if(panel_move_x > panel_spanX/3){
						panel_move_x += return_speed;
					}
					if(panel_move_x <= panel_spanX/3){
						panel_move_x -= return_speed;
					}
					if(panel_move_x < 0){
						panel_move_x = 0;
					}
				}
				// Zero offset after release also covers a tile with no empty neighbour, whose
				// offset was held at 0 the whole time.
				if(panel_move_x == 0 && panel_move_y == 0){
					slide_return = true;
				}
			}
		}

		//抜けよる判定
		if(slide_up == false && panel_move_y < 0)
		{
			// Blocks movement in every direction except toward the empty neighbour, both while
			// dragging and while snapping.
			panel_move_y =0;
		}
		if(slide_down == false && panel_move_y > 0)
		{
			panel_move_y =0;
		}
		if(slide_left == false && panel_move_x < 0)
		{
			panel_move_x =0;
		}
		if(slide_right == false && panel_move_x > 0)
		{
			panel_move_x =0;
		}

		//フレーム移動したらしまうやん
		if(panel_move_y > panel_spanY){
			// One span is the furthest a tile can move, and reaching it, during the drag or the
			// snap, completes the slide. After a completion during the drag get_panel stays set,
			// so no new grab starts until the finger lifts.
			panel_move_y = panel_spanY;
			slide_complete = true;
		}
		if(panel_move_y < -panel_spanY){
			panel_move_y = -panel_spanY;
			slide_complete = true;
		}
		if(panel_move_x > panel_spanX){
			panel_move_x = panel_spanX;
			slide_complete = true;
		}
		if(panel_move_x < -panel_spanX){
			panel_move_x = -panel_spanX;
			slide_complete = true;
		}

		//パネル表示する関数
		if(slid_panel != 0){
			// Draws the moving tile at its cell plus the offset, with the same sign convention as
			// set_panel.
			set_panelOne(slid_panel, -(slid_panelX*panel_spanX+panel_move_x), -(slid_panelY*panel_spanY+panel_move_y));
		}

		//▼▼▼ギャラリーボタン処理▼▼▼

		if(slid_panel != 0){
			scene_object.transform.Find("PageScroll/stage/C00").gameObject.active = true;
			// C00 follows the moving tile, shifted 4 units on each axis, at z 2; it is deactivated
			// whenever nothing is moving.
			scene_object.transform.Find("PageScroll/stage/C00").localPosition=new Vector3(-(slid_panelX*panel_spanX-4+panel_move_x), -(slid_panelY*panel_spanY-4+panel_move_y),2);
		}
		else
		{
			scene_object.transform.Find("PageScroll/stage/C00").gameObject.active = false;
		}

		//値が定まってたらここから判定開始
		if(slid_panel != 0){
			// Commit: play SE 3, write the tile into the empty neighbour (only one flag can be
			// true), empty its old cell, then redraw the board from panel_code and test for a
			// clear.
			if(slide_complete){
				Play_SE(3);
				if(slide_up)
				{
					panel_code[(slid_panelY-1)*panel_numX+slid_panelX] = slid_panel;
				}
				if(slide_down)
				{
					panel_code[(slid_panelY+1)*panel_numX+slid_panelX] = slid_panel;
				}
				if(slide_left)
				{
					panel_code[slid_panelY*panel_numX+(slid_panelX-1)] = slid_panel;
				}
				if(slide_right)
				{
					panel_code[slid_panelY*panel_numX+(slid_panelX+1)] = slid_panel;
				}
				panel_code[slid_panelY*panel_numX+slid_panelX] = 0;
				slid_panel = 0;
				slid_panelX = 0;
				slid_panelY = 0;
				panel_move_x = 0;
				panel_move_y = 0;
				set_panel();
				check_panel();
			}
			// Snap-back clears only the drag state; panel_code is unchanged, and set_panel redraws
			// the tile in its cell.
			if(slide_return){
				slid_panel = 0;
				slid_panelX = 0;
				slid_panelY = 0;
				panel_move_x = 0;
				panel_move_y = 0;
				set_panel();
			}
		}
		//▲▲▲パネル操作系▲▲▲

		//値が定まったら入替完了
		//クリア判定処理
		if(clear_flag){
			//パネルのスライド完了
			//格納されている各パネル位置情報を再度入れ込む
			for(int set_ny=0; set_ny<panel_numY;set_ny++){
				for(int set_nx=0; set_nx<panel_numX;set_nx++){
					// Places every panel from 1 to the cell count at its home cell, including the
					// one never held in panel_code, which fills the empty corner and completes the
					// picture.
					int pc=set_ny*panel_numX+set_nx+1;
					set_panelOne(pc,-(set_nx*panel_spanX),-(set_ny*panel_spanY));
				}
			}
			//クリアしました
			//タイムスタート
			start_time = Time.time;
			// Clear: the timer restarts for the clear phase, DP_main.end_task_mode becomes
			// STAGE_2_TITLE, the BGM stops and SE 6 plays.
			game_sequence =GAME_SEQUENCE_STAGE_CLEAR;
			_Main.GetComponent<DP_main>().end_task_mode = (int)GameTask.STAGE_2_TITLE;
			Stop_sound();
			Debug.Log("CLEAR!");
			Play_SE(6);
		}
		// Restore screen coordinates for the sound-button test.
		tmp_touchX += 32;
		tmp_touchY += 134;

		//▼▼▼ボタン処理▼▼▼
		if(tmp_touchX == -1 && tmp_touchY == -1){
			if(button_no == SOUND_BUTTON_X){
				Debug.Log("ST_SELECT:sound_change_flag = "+sound_change_flag);
				if(sound_change_flag == false)
				{
					sound_change_flag = true;
				}
				else
				{
					sound_change_flag = false;
				}
				button_no = 0;
			}
		}
		if(tmp_touchX > SOUND_BUTTON_X && tmp_touchX < (SOUND_BUTTON_X+SOUND_IMG_W) && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < (SOUND_BUTTON_Y+SOUND_IMG_H))
		{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"*******("+tmp_touchX+" , "+tmp_touchY+")*******");
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = true;
					Stop_sound();
				}
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				Debug.Log(sound_change_flag+"("+tmp_touchX+" , "+tmp_touchY+")");
				// Unmuting during play restarts the stage track.
				if(button_no != SOUND_BUTTON_X){
					button_no = SOUND_BUTTON_X;
					_Main.GetComponent<DP_main>().sound_play_flag = false;
					Debug.Log(":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
					//ステージ開始で3+NEKO_BGMステージX
					Play_BGM(0,3+(stage-1));
				}
			}
		}
		else{
			if(_Main.GetComponent<DP_main>().sound_play_flag == false){
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			else{
				pict_sound_button("PageScroll/area_0/sound_button02",SOUND_IMG_X, SOUND_IMG_Y,6);
				pict_sound_button("PageScroll/area_0/sound_button00",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button01",SOUND_IMG_X, SOUND_IMG_Y,-1);
				pict_sound_button("PageScroll/area_0/sound_button03",SOUND_IMG_X, SOUND_IMG_Y,-1);
			}
			if(button_no == SOUND_BUTTON_X){
				button_no = 0;
			}
		}
		//▲▲▲ボタン処理▲▲▲
	}
	/// <summary>
	/// Draws the remaining-time bar and triggers time over. rate is the remaining fraction, e.g.
	/// stage 1 with 7 s elapsed gives (10 - 7) / 10 = 0.3.
	/// </summary>
	private void set_timebar()
	{
		// Clamping makes path_time exactly equal to max_time once time is up, which the equality
		// test at the end relies on.
		if(path_time > max_time)
		{
			path_time = max_time;
		}

		//時間設定
		float rate = ((max_time - path_time) / max_time); //0~1.0の割合を出す

		Transform bar;
		Transform bar_hide;
		// Above 20% the bar uses time00; at 20% or less it switches to time01 and, once per stage,
		// starts looping sound 8 through Play_BGM with Line_No 1.
		if(rate > 0.2f){
			bar = scene_object.transform.Find("PageScroll/area_0/time00");
			bar_hide = scene_object.transform.Find("PageScroll/area_0/time01");
		}else{
			bar = scene_object.transform.Find("PageScroll/area_0/time01");
			bar_hide = scene_object.transform.Find("PageScroll/area_0/time00");
			if(rest_time_flag == false){
				rest_time_flag = true;
				Play_BGM(1,8);
			}
		}
		// Bar width follows rate (40000 full, 12000 at 0.3) while its x shifts by (1 - rate) ×
		// 200, from -18 full to 122 at 0.3; the texture's horizontal scale is set to rate so only
		// that fraction of it is mapped onto the bar.
		bar.localScale=new Vector3(rate *40000.0f, 2600, 1);
		bar.localPosition=new Vector3(-18+(1.0f-rate)*200.0f,-216,0.5f);
		bar.renderer.material.SetTextureScale ("_MainTex", new Vector2(rate, 1.0f));

		// The bar not in use is parked at x 1024.
		bar_hide.localPosition=new Vector3(1024.0f,-216,0.5f);
		// Time over: reset the tap flag and timer, enter the time-over state, set end_task_mode to
		// LOAD_2_TITLE, stop the BGM and play SE 7.
		if(path_time == max_time)
		{
			touch = false;
			start_time = Time.time;
			game_sequence =GAME_SEQUENCE_TIMEOVER;
			_Main.GetComponent<DP_main>().end_task_mode = (int)GameTask.LOAD_2_TITLE;
			Stop_sound();
			Play_SE(7);
		}
	}

	/**********************************************
	 * クリア判定
	 **********************************************/
	private void check_panel(){
		// Counts cells whose tile is not index + 1, stopping at a second miss. The last cell would
		// need the tile equal to the cell count, which never exists, so it always misses; exactly
		// one miss therefore means every other cell is in order with the blank last. Example:
		// stage 1 [1,2,3,4,5,6,7,8,0] misses only at index 8.
		int miss_cnt=0;
		int nx;
		clear_flag = false;
		//全パネル捜査
		for(nx=0; nx<panel_numX*panel_numY;nx++){
			if(panel_code[nx] != nx+1){
				miss_cnt++;
			}
			if(miss_cnt > 1){
				break;
			}
		}
		if(miss_cnt == 1){
			clear_flag=true;
		}
	}
	/*****************************************************************
	 * 描画処理
	 *****************************************************************/
	public void _draw()
	{
	}

	/*****************************************************************
	 *終了処理
	 *****************************************************************/
	public void _destroy()
	{
		// Destroying the scene root also removes the stage prefab, which was parented under its
		// PageScroll child; panel_code is dropped as well.
		Destroy(scene_object) ;
		panel_code = null ;
	}

	//▼▼▼自作関数▼▼▼

	//音周りの処理（サウンドボタン表示）
 	public void pict_sound_button(string sound_img,int set_x,int set_y,int set_z)
	{
		// Sets the image's local position; callers pass z 6 for the image meant to show and -1 for
		// the others.
		scene_object.transform.Find(sound_img).localPosition=new Vector3(set_x,set_y,set_z);
	}
	/// <summary>
	/// Line_No 0 starts BGM track bgm_No and Line_No 1 starts a looping sound effect; other values
	/// do nothing. Nothing plays while DP_main.sound_play_flag is true.
	/// </summary>
	public void Play_BGM(int Line_No,int bgm_No)
	{
		Debug.Log("Play_BGM:No."+bgm_No+":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
		if(_Main.GetComponent<DP_main>().sound_play_flag == false){
			switch (Line_No) {
				case 0:
					_Sound.playBGM(bgm_No);

					break;
				case 1:
					_Sound.playSE_Loop(bgm_No);
					break;
			}
		}
	}
	/// <summary>
	/// Plays a one-shot effect unless DP_main.sound_play_flag marks sound as muted.
	/// </summary>
	public void Play_SE(int se_No)
	{
		Debug.Log("Play_SE:No."+se_No+":soundF:"+_Main.GetComponent<DP_main>().sound_play_flag);
		if(_Main.GetComponent<DP_main>().sound_play_flag == false){
			_Sound.playSE(se_No);
		}
	}
	/// <summary>
	/// Stops the BGM whatever the mute flag says; muting and every state change that switches music
	/// call it.
	/// </summary>
	public void Stop_sound()
	{
		_Sound.stopBGM();
	}

}
