/*
 * Runs the title scene as a state machine over one prefab instance whose pages sit under
 * PageScroll: each state's controller shows its pages at x 0 and parks the others at x 1024 on
 * every frame. _initialize must run before _update, because it finds DP_util and DP_main, builds
 * the scene and picks the first state from DP_main.end_task_mode. Each _update copies the touch
 * point from DP_util, where (-1, -1) means no touch, and dispatches on title_sequence. The states
 * run logo, then a timed wait, then the advert, then the title, with help and stage select
 * branching from the title. Buttons fire on release: holding a region stores its id in button_no,
 * and the next frame with no touch acts on it. Muting lives in DP_main.sound_play_flag (true means
 * silent), and the chosen stage is written back to DP_main before set_end_taskflag is sent.
 */
using UnityEngine;
using GraphicsUTIL;
public class DPS_Title : MonoBehaviour
{
    /*定数は大文字開始**/

    // 状態.
    private const int TITLE_SEQUENCE_INITIALIZE = 0;
    /// <summary>
    /// The order of these values matters because _update compares them with &lt; and &gt;=. States
    /// 0, 1 and 6 run the time gauge, and states 2 through 5 let the background music start by
    /// itself.
    /// </summary>
    private const int TITLE_SEQUENCE_LOGO = 1;
    private const int TITLE_SEQUENCE_ADVERTISE = 2;
    private const int TITLE_SEQUENCE_TITLE = 3;
    private const int TITLE_SEQUENCE_HELP = 4;
    private const int TITLE_SEQUENCE_ST_SELECT = 5;
    /// <summary>
    /// Entered from LOGO after LOGO_TIME. Only set_timebar leaves this state, moving to ADVERTISE
    /// once its counter runs out.
    /// </summary>
    private const int TITLE_SEQUENCE_WAIT_END = 6;

    //　ロゴタイム.
    private const float LOGO_TIME = 3f;

    //　タイトルボタンの最大数.
    private const int TITLE_BUTTON_MAX = 3;

    //　アニメの時間(秒).
    private const float ANI_TIME = 0.06f;

    //　ロゴの移動数.
    private const byte LOGO_MOVE_NUM = 2;

    //　ボタンの移動数.
    private const int BUTTON_MOVE_NUM = 15;

    //　タイトル画面の枠の左右 
    private const int TIT_WALL_L = -240;
    /// <summary>
    /// Left and right walls in local units, used for the ball bounce and, with TIT_WALL_R - 24, for
    /// the resting x of the stage buttons.
    /// </summary>
    private const int TIT_WALL_R = 240;

    //　タイトル画面枠の上下 
    private const int TIT_WALL_U = -360;
    /// <summary>
    /// Top and bottom walls in local units. TIT_WALL_D - touch y turns a screen y into a local y,
    /// for example 360 - 425 = -65.
    /// </summary>
    private const int TIT_WALL_D = 360;

    //　ボールの最大数.
    private const int BALL_MAX = 3;
    //　ボールの位置の最小、最大数.
    private const float BALL_POS_MIN = 0f;
    /// <summary>
    /// Range for each ball's random starting x and y, in the same local units as the walls.
    /// </summary>
    private const float BALL_POS_MAX = 100f;
    //　ボールの速さの最小、最大数.
    private const float BALL_SPEED_MIN = -5f;
    /// <summary>
    /// Range for each velocity component, added to the position on every ball step.
    /// </summary>
    private const float BALL_SPEED_MAX = 5f;

    //　サウンドボタン.
    private const int SOUND_BUTTON_X = 10;
    /// <summary>
    /// Top-left of the sound button's touch box in screen space. SOUND_BUTTON_X (10) is also the
    /// value stored in button_no while that button is held, so it must differ from the other ids 1
    /// to 3 and 9.
    /// </summary>
    private const int SOUND_BUTTON_Y = 670;

    /// <summary>
    /// Local position of the sound icons under PageScroll/area_1. These are not the touch-space
    /// values in SOUND_BUTTON_X/Y.
    /// </summary>
    private const int SOUND_IMG_X = 230;
    private const int SOUND_IMG_Y = -300;
    /// <summary>
    /// Also the size of the touch box: with strict comparisons the box covers x 11..60 and y
    /// 671..720.
    /// </summary>
    private const int SOUND_IMG_W = 51;
    private const int SOUND_IMG_H = 51;

    //　拡大率のカウンタ増数.
    private const float SCALE_COUNT_NUM = 0.3f;
    //　Ｙ軸の拡大数.
    private const float SCALE_Y_NUM = 0.03f;
    //　Ｙ軸の拡大最高数.
    private const float SCALE_Y_MAX = 0.8f;
    //　拡大率のカウンタの最大数.
    private const float SCALE_COUNT_MAX = 2f;


    /// <summary>
    /// Current state, one of the TITLE_SEQUENCE_* values. _update switches on it and the
    /// controllers change it.
    /// </summary>
    int title_sequence;

    // Utilオブジェクト.
    private GameObject _Util;
    // Mainオブジェクト.
    private GameObject _Main;

    //　シーンのPrefab.
    public GameObject scene_prefab;
    /// <summary>
    /// Created from scene_prefab in _initialize and destroyed in _destroy. Every Find path in this
    /// class is relative to it.
    /// </summary>
    GameObject scene_object;

    //　バナーのPrefab.
    public GameObject link_banner_prefab;
    /// <summary>
    /// Created in set_timebar only when GraphicsManager.banner_load_flag is true, so it can stay
    /// null.
    /// </summary>
    GameObject banner_object;

    //ステージ選択ボタン
    private int button_no;

    //入力値
    private int tmp_touchX;
    /// <summary>
    /// Touch point copied from DP_util each frame. (-1, -1) is read as no touch, so an action fires
    /// on the first such frame after a region set button_no.
    /// </summary>
    private int tmp_touchY;

    //　経過時間.
    private float start_time;
    /// <summary>
    /// Seconds since _initialize. It drives the logo timeout and the phase of text_flash.
    /// </summary>
    private float path_time;

    //動き回数
    private int move_count;

    //ボールのアニメーション
    private string[] Ball_name = new string[BALL_MAX] {
                                            "PageScroll/area_1/object00",
                                            "PageScroll/area_1/object01",
                                            "PageScroll/area_1/object02"
                                                        };
    /// <summary>
    /// Ball positions in local units, stepped and bounced in title_controll.
    /// </summary>
    private float[] ball_X = new float[BALL_MAX];
    private float[] ball_Y = new float[BALL_MAX];
    /// <summary>
    /// Size of each ball in local units, subtracted from the position in the left and top wall
    /// tests.
    /// </summary>
    private int[] ball_WH = new int[BALL_MAX] {
                                            149, //object00
                                            139, //object01
                                            101 //object02
                                                        };
    /// <summary>
    /// Velocity of each ball, added once per ball step.
    /// </summary>
    private float[] ball_VX = new float[BALL_MAX];
    private float[] ball_VY = new float[BALL_MAX];
    /// <summary>
    /// Time of the last ball_animation_init, and the seconds since then. _update refreshes the
    /// elapsed value in the title and stage-select states.
    /// </summary>
    private float ball_ani_time;
    private float ball_ani_num;

    //　SEオブジェクト.
    private HF_soundutil _Sound;

    //　BGM.
    private bool sound_change_flag = false;

    //　サウンドWAIT.
    private int sound_button_wait;

    //　カウンタ.
    private float count;

    //ロゴのアニメーション
    private float logo_ani_time;
    /// <summary>
    /// The same pair for the logo bob. logo_animation resets logo_ani_time at each step, so
    /// logo_ani_num measures the time since the last step.
    /// </summary>
    private float logo_ani_num;

    /// <summary>
    /// Bob direction and offset. logo_animation advances them, title_logo_animation only reads
    /// ani_num, and logo_animation_init clears both.
    /// </summary>
    private bool ani_flag;
    private int ani_num;
    private float text_pos_x = 350f;

    //ボタンの動きアニメーション
    private bool[] button_move_flag = new bool[TITLE_BUTTON_MAX];
    /// <summary>
    /// Slide-in state of each stage-select button: a done flag and a step count, both cleared by
    /// button_position_init.
    /// </summary>
    private int[] button_move_cnt = new int[TITLE_BUTTON_MAX];

    //拡大アニメーション
    private bool scale_flag;
    private bool scale_change_flag;
    private float scale_y = 1f;
    private float scale_count;

    private int test_count_1;
    private int test_count_2;

    // 初期化処理.
    public void _initialize()
    {

        // Both objects are found by name. If one is missing, GameObject.Find returns null and the
        // GetComponent calls here and in _update throw.
        _Util = GameObject.Find("DP_util");
        _Main = GameObject.Find("DP_main");
        //画像の表示.
        scene_object = _Util.GetComponent<DP_util>().init_prefab(scene_prefab);

        // 位置を設定.
        set_screen();

        //　どのボタンから始まっているか.
        int end_task_flag = _Main.GetComponent<DP_main>().end_task_mode;
        // The first state depends on how the previous task ended: PROGRAM_2_TITLE shows the logo,
        // LOAD_2_TITLE opens the title, and STAGE_2_TITLE opens stage select. Any other value
        // keeps the current title_sequence.
        if (end_task_flag == (int)GameTask.PROGRAM_2_TITLE) title_sequence = TITLE_SEQUENCE_LOGO;
        if (end_task_flag == (int)GameTask.LOAD_2_TITLE) title_sequence = TITLE_SEQUENCE_TITLE;
        if (end_task_flag == (int)GameTask.STAGE_2_TITLE) title_sequence = TITLE_SEQUENCE_ST_SELECT;

        // No button is pending at start.
        button_no = 0;

        //時間の計測
        start_time = Time.time;

        //バナーの読み込み
        GraphicsManager.SetGData<GraphicsUTIL.SD_Top>();
        // Sets up the SD_Top graphics data. set_timebar later reads
        // GraphicsManager.banner_load_flag before creating the banner.
        GraphicsManager.Initialize<GraphicsUTIL.SD_Top>();

        // Places the title logo and clears the shared bob state and the logo timer.
        logo_animation_init("PageScroll/area_1/t_logo00", 90, 253, 1);
        // Parks the three stage-select buttons at x 550 so that their slide-in starts fresh.
        button_position_init();

        //ボール出現設定
        for (int i = 0; i < BALL_MAX; i++) {
            // Each ball starts at a random point in 0..100 on both axes. The arrays start at zero,
            // so the while loop draws velocities at least once here and draws again whenever both
            // components come out zero.
            ball_X[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
            ball_Y[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
            while (ball_VX[i] == 0f && ball_VY[i] == 0f) {
                ball_VX[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
                ball_VY[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
            }
        }

        // The sound helper is also found by name. It is initialized here, before _update can reach
        // Play_BGM, Play_SE or Stop_sound.
        _Sound = GameObject.Find("HF_soundutil").GetComponent("HF_soundutil") as HF_soundutil;
        //　SE_初期化.
        _Sound._initialize();
    }

    /// <summary>
    /// Parks all six listed pages at x 1024, so none of them shows until a controller moves its own
    /// pages to 0.
    /// </summary>
    private void set_screen()
    {

        scene_object.transform.Find("PageScroll/area_0").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_1").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_2").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_3").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_10").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_11").localPosition 
            = new Vector3(1024, 0, 0);
    }

    // 更新処理.
    public void _update()
    {
        //　音楽の設定.
        if (_Main.GetComponent<DP_main>().sound_play_flag == false
            && sound_change_flag == false 
            && title_sequence >= TITLE_SEQUENCE_ADVERTISE 
            && title_sequence != TITLE_SEQUENCE_WAIT_END) {
            // Runs while sound is on, the music is not yet started, and the state is 2 to 5.
            // Play_BGM sets sound_change_flag, which stops this from repeating every frame.
            // Stop_sound and the stage choice clear the flag again.
            Play_BGM(1);
        }

        //画面タッチの座標記録.
        tmp_touchX = (int)_Util.GetComponent<DP_util>().touch_x;
        // The casts drop the fractional part of the reported coordinates.
        tmp_touchY = (int)_Util.GetComponent<DP_util>().touch_y;
        //経過時間.
        path_time = Time.time - start_time;
        //　時間ゲージの処理.
        if ((title_sequence < TITLE_SEQUENCE_ADVERTISE || title_sequence == TITLE_SEQUENCE_WAIT_END)) set_timebar(true);

        // INITIALIZE and WAIT_END have no case here. WAIT_END moves on only through set_timebar,
        // and no code in this class moves INITIALIZE to another state.
        switch (title_sequence)
        {
            case TITLE_SEQUENCE_LOGO:
                logo_controll();
                break;
            case TITLE_SEQUENCE_ADVERTISE:
                // Banner handling lives in DP_util and runs in the advert, title and stage-select
                // states.
                _Util.GetComponent<DP_util>().linkbanner_controll();
                advertise_controll();
                break;
            case TITLE_SEQUENCE_TITLE:
                // Time since the last logo and ball timer resets. The controllers read it to
                // decide whether to take an animation step this frame.
                logo_ani_num = Time.time - logo_ani_time;
                ball_ani_num = Time.time - ball_ani_time;
                _Util.GetComponent<DP_util>().linkbanner_controll();
                title_controll();
                break;
            case TITLE_SEQUENCE_HELP:
                help_controll();
                break;
            case TITLE_SEQUENCE_ST_SELECT:
                logo_ani_num = Time.time - logo_ani_time;
                ball_ani_num = Time.time - ball_ani_time;
                _Util.GetComponent<DP_util>().linkbanner_controll();
                stage_select_controll();
                break;
        }
    }

    //ロゴのコントローラ
    public void logo_controll()
    {
        // After LOGO_TIME (3 s) since _initialize, switch to WAIT_END. The gauge counter keeps its
        // own count and decides when the wait ends.
        if (path_time > LOGO_TIME) {
            title_sequence = TITLE_SEQUENCE_WAIT_END;
            button_no = 0;
        }
    }

    //　広告のコントローラ.
    public void advertise_controll()
    {

        //広告表示モード開始。
        scene_object.transform.Find("PageScroll/area_0").localPosition 
            = new Vector3(0, 0, 0);
        // Advert layout: area_0 and area_11 at x 0, and the other pages and the gauge pieces
        // parked at 1024.
        scene_object.transform.Find("PageScroll/area_1").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_2").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_3").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_10").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_11").localPosition 
            = new Vector3(0, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/time00").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/time_bar").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/Text01").localPosition 
            = new Vector3(1024, 0, 0);
        //みかくさはずし
        scene_object.transform.Find("PageScroll/area_0/char").gameObject.active = false;

        /* ** 入力判定 ** */
        if (tmp_touchX == -1 && tmp_touchY == -1) {
            // OKボタンを押した！
            if (button_no == 1) {
                // Release after holding region 1: go to the title.
                title_sequence = TITLE_SEQUENCE_TITLE;
                button_no = 0;
                return;
            }
            if (button_no == 2) {
                // Release after holding region 2: open the external page, then go to the title as
                // region 1 does.
                Application.OpenURL("http://www.game-studio.example/sp/");
                title_sequence = TITLE_SEQUENCE_TITLE;
                button_no = 0;
                return;
            }
            // A release after the sound button only clears the id, because the toggle already
            // happened on press.
            if (button_no == SOUND_BUTTON_X) {
                Debug.Log("advertise:sound_change_flag = " + sound_change_flag);
                button_no = 0;   //多重検知防止
            }
        }

        /* ** 押した判定 ** */
        //OKボタン
        if (tmp_touchX > 351 && tmp_touchX < 457
            && tmp_touchY > 177 && tmp_touchY < 283) {
                // Region 1 covers x 352..456 and y 178..282. Neither advert region clears
                // button_no when the touch moves off it. Only a release, another region or the
                // sound branch changes the id.
                button_no = 1;
        }

        if (tmp_touchX > 35 && tmp_touchX < 457
            && tmp_touchY > 283 && tmp_touchY < 493) {
            // Region 2 covers x 36..456 and y 284..492, so y 283 belongs to neither region.
            button_no = 2;
        }

        //サウンドボタン.
        if (tmp_touchX > SOUND_BUTTON_X && tmp_touchX < SOUND_BUTTON_X + SOUND_IMG_W
            && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < SOUND_BUTTON_Y + SOUND_IMG_H) {

            //音あり.
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                // Held while sound is on: sound_button01 goes to z 4 and the other three to z -1.
                // The button_no check makes the mute happen once per press rather than on every
                // held frame.
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "*******(" + tmp_touchX + " , " + tmp_touchY + ")*******");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    // true means muted: Play_BGM and Play_SE play only while this flag is false.
                    _Main.GetComponent<DP_main>().sound_play_flag = true;
                    Stop_sound();
                }
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "(" + tmp_touchX + " , " + tmp_touchY + ")" + "::button_no=" + button_no);
               if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    // Unmutes and restarts the music at once, without waiting for the check in
                    // _update.
                    _Main.GetComponent<DP_main>().sound_play_flag = false;
                    Debug.Log(":soundF:" + _Main.GetComponent<DP_main>().sound_play_flag);
                    Play_BGM(1);
                }
            }
        }
        else {
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                // Not touched: the resting icon matches the setting, sound_button00 when sound is
                // on and sound_button02 when muted.
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            // Leaving the box without a release cancels the held sound id, so the next press
            // toggles again.
            if (button_no == SOUND_BUTTON_X) {
                button_no = 0;   //多重検知防止
            }
        }

    }

    //タイトルのコントローラ
    public void title_controll()
    {
        //タイトル
        scene_object.transform.Find("PageScroll/area_0").localPosition 
            = new Vector3(0, 0, 0);
        // Title layout: area_0 and area_1 shown, and the other pages and the gauge pieces parked.
        scene_object.transform.Find("PageScroll/area_1").localPosition 
            = new Vector3(0, 0, 0);
        scene_object.transform.Find("PageScroll/area_2").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_3").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_10").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_11").localPosition 
            = new Vector3(1024, 0, 0);
        //みかくさはずし
        scene_object.transform.Find("PageScroll/area_0/char").gameObject.active = false;
        scene_object.transform.Find("PageScroll/area_20/time00").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/time_bar").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/Text01").localPosition 
            = new Vector3(1024, 0, 0);
            
        // A ball steps once ball_ani_num passes ANI_TIME. Only ball_animation_init resets
        // ball_ani_time, so after the first 0.06 s the balls step on every frame.
        for (int i = 0; i < BALL_MAX; i++) {
            //タイマー更新
            if (ball_ani_num > ANI_TIME) {
                ball_X[i] = ball_X[i] + ball_VX[i];
                ball_Y[i] = ball_Y[i] + ball_VY[i];

                // The velocity flips only when the ball moves toward the wall it crossed, so a
                // ball already heading back is not flipped again. Example: ball 0 (size 149) at x
                // -90 with vx -3 steps to -93. Then -93 - 149 = -242 <= -240, so vx becomes 3, and
                // no clamp applies because -93 > -240.
                if ((ball_X[i] - ball_WH[i] <= TIT_WALL_L && ball_VX[i] < 0f) || (ball_X[i] >= TIT_WALL_R && ball_VX[i] > 0f)) {
                    ball_VX[i] = ball_VX[i] * -1f;
                    if (ball_X[i] <= TIT_WALL_L) ball_X[i] = TIT_WALL_L;
                    if (ball_X[i] >= TIT_WALL_R) ball_X[i] = TIT_WALL_R;
                }
                // The vertical test uses the ball size at the top (-360) and a fixed 75 at the
                // bottom (360). The clamps apply only once the position itself reaches a wall.
                if ((ball_Y[i] - ball_WH[i] <= TIT_WALL_U && ball_VY[i] < 0f) || (ball_Y[i] + 75 >= TIT_WALL_D && ball_VY[i] > 0f)) {
                    ball_VY[i] = ball_VY[i] * -1f;
                    if (ball_Y[i] <= TIT_WALL_U) ball_Y[i] = TIT_WALL_U;
                    if (ball_Y[i] >= TIT_WALL_D) ball_Y[i] = TIT_WALL_D;
                }
            }
            // The position is written every frame even when no step was taken. The logo is then
            // placed at x SOUND_BUTTON_X (10) and y 253 + ani_num, and this controller does not
            // advance ani_num.
            title_ball_animation(Ball_name[i], ball_X[i], ball_Y[i], 0f);
        }

        //ロゴとボタンの表示.
        title_logo_animation("PageScroll/area_1/t_logo00", SOUND_BUTTON_X, 253, 30, 1, LOGO_MOVE_NUM);

        /* ** 入力判定 ** */
        if (tmp_touchX == -1 && tmp_touchY == -1) {
            //ステージ選択
            if (button_no == 1) {
                // Release on button 1: reset the stage heading, re-seed the balls and park the
                // stage buttons before switching to stage select.
                title_sequence = TITLE_SEQUENCE_ST_SELECT;
                button_no = 0;
                logo_animation_init("PageScroll/area_2/txt_00", 208, 135, 1);
                Play_SE(1);
                //ボール出現設定
                for (int i = 0; i < BALL_MAX; i++) {
                    ball_X[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
                    ball_Y[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
                    // Velocities are drawn again only while both are zero, so the balls keep their
                    // earlier speeds and only their positions are randomized.
                    while (ball_VX[i] == 0f && ball_VY[i] == 0f) {
                        ball_VX[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
                        ball_VY[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
                    }
                    // Also restarts the shared ball step timer.
                    ball_animation_init(Ball_name[i], ball_X[i], ball_Y[i], 1f);
                }
                button_position_init();
                return;
            }
            //ヘルプ
            if (button_no == 2) {
                // Release on button 2 opens help, with sound effect 1.
                title_sequence = TITLE_SEQUENCE_HELP;
                button_no = 0;
                Play_SE(1);
                return;
            }
            //アプリ情報
            if (button_no == 3) {
                // Release on button 3 opens the external page and stays on the title.
                Application.OpenURL("http://www.game-studio.example/sp/");
                button_no = 0;
                Play_SE(1);
                return;
            }
            // A sound-button release only clears the id.
            if (button_no == SOUND_BUTTON_X) {
                Debug.Log("TITLE:sound_change_flag = " + sound_change_flag);
                button_no = 0;   //多重検知防止
            }
        }

        /* ** 押した判定 ** */
        Transform button_object_tmp = scene_object.transform.Find("PageScroll/area_1");
        // Screen tops of the three title buttons. Each hit box covers x 85..387 and y
        // btn_y+1..btn_y+56, and TIT_WALL_D - btn_y gives the local y.
        int[] btn_y = { 425, 497, 569 };
        // Each button has a normal image (button0i) and a pressed image (button1i), and the one
        // not in use is parked at x 1024. The pressed image sits at x 148, 2 lower than the normal
        // image at x 150.
        for (int i = 0; i < TITLE_BUTTON_MAX; i++) {
            //ボタンタッチ
            if (tmp_touchX > 84 && tmp_touchX < 388
                && tmp_touchY > btn_y[i] && tmp_touchY < btn_y[i] + 57) {
                //OKボタン
                button_object_tmp.Find(("button0" + i)).localPosition 
                    = new Vector3(1024, TIT_WALL_D - btn_y[i], 2);
                button_object_tmp.Find(("button1" + i)).localPosition 
                    = new Vector3(148, TIT_WALL_D - btn_y[i] - 2, 2);
                // Marks the held button. The next frame with (-1, -1) fires it.
                if (button_no != (i + 1)) {
                    button_no = i + 1;   //多重検知防止
                }
            }
            else {
                //通常
                button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(150, TIT_WALL_D - btn_y[i], 2);
                button_object_tmp.Find(("button1" + i)).localPosition 
                    = new Vector3(1024, TIT_WALL_D - btn_y[i] - 2, 2);
                // Moving off the button cancels it, so a release elsewhere does nothing.
                if (button_no == (i + 1)) {
                    button_no = 0;   //多重検知防止
                }
            }
        }

        //サウンドボタン.
        if (tmp_touchX > SOUND_BUTTON_X && tmp_touchX < SOUND_BUTTON_X + SOUND_IMG_W
            && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < SOUND_BUTTON_Y + SOUND_IMG_H) {

            //音あり.
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                // The sound button works here as in advertise_controll.
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "*******("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")*******");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = true;
                    Stop_sound();
                }
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = false;
                    Debug.Log(":soundF:" + _Main.GetComponent<DP_main>().sound_play_flag);
                    Play_BGM(1);
                }
            }
        }
        else {
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            if (button_no == SOUND_BUTTON_X) {
                button_no = 0;   //多重検知防止
            }
        }
    }

    //ヘルプのコントローラ
    public void help_controll()
    {
        //ヘルプ
        scene_object.transform.Find("PageScroll/area_0").localPosition 
            = new Vector3(1024, 0, 0);
        // Help layout: only area_3 is shown.
        scene_object.transform.Find("PageScroll/area_1").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_2").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_3").localPosition 
            = new Vector3(0, 0, 0);
        scene_object.transform.Find("PageScroll/area_10").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_11").localPosition 
            = new Vector3(1024, 0, 0);
        //みかくさはずし
        scene_object.transform.Find("PageScroll/area_0/char").gameObject.active = false;

        /* ** 入力判定 ** */
        if (tmp_touchX == -1 && tmp_touchY == -1) {

            //戻る.
            if (button_no == 1) {
                // Back returns to the title with sound effect 2.
                title_sequence = TITLE_SEQUENCE_TITLE;
                button_no = 0;
                Play_SE(2);
                return;
            }
            if (button_no == SOUND_BUTTON_X) {
                Debug.Log("HELP:sound_change_flag = " + sound_change_flag);
                button_no = 0;   //多重検知防止
            }
        }

        /* ** 押した判定 ** */
        Transform button_object_tmp = scene_object.transform.Find("PageScroll/area_3");

        //戻るボタンタッチ
        if (tmp_touchX > 410 && tmp_touchX < 471
            && tmp_touchY > 660 && tmp_touchY < 717) {
                // The back box covers x 411..470 and y 661..716. The pressed image sits at x -172,
                // 2 lower than the normal image at x -170.
                button_object_tmp.Find("button00").localPosition 
                    = new Vector3(1024, -300, 3);
                button_object_tmp.Find("button10").localPosition 
                    = new Vector3(-172, -302, 3);
                if (button_no != 1) {
                    button_no = 1;   //多重検知防止
                }
        }
        else {
            //通常
            button_object_tmp.Find("button00").localPosition = new Vector3(-170, -300, 3);
            button_object_tmp.Find("button10").localPosition 
                = new Vector3(1024, -302, 3);
            if (button_no == 1) {
                button_no = 0;   //多重検知防止
            }
        }

        //サウンドボタン.
        if (tmp_touchX > SOUND_BUTTON_X && tmp_touchX < SOUND_BUTTON_X + SOUND_IMG_W
            && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < SOUND_BUTTON_Y + SOUND_IMG_H) {

            //音あり.
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                // area_1 is parked at x 1024 in this state, so the local x of -794 cancels that
                // shift: -794 + 1024 = 230 = SOUND_IMG_X. The three hidden icons keep SOUND_IMG_X
                // and so stay off screen.
                pict_sound_button("PageScroll/area_1/sound_button01", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "*******("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")*******");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = true;
                    Stop_sound();
                }
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button03", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = false;
                    Debug.Log(":soundF:" + _Main.GetComponent<DP_main>().sound_play_flag);
                    Play_BGM(1);
                }
            }
        }
        else {
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                pict_sound_button("PageScroll/area_1/sound_button00", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button02", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            if (button_no == SOUND_BUTTON_X) {
                button_no = 0;   //多重検知防止
            }
        }
    }

    //ステージ選択のコントローラ
    public void stage_select_controll()
    {
        //ステージ選択
        scene_object.transform.Find("PageScroll/area_0").localPosition 
            = new Vector3(0, 0, 0);
        // Stage-select layout: area_0 and area_2 shown, and area_1 parked. The heading txt_00 bobs
        // through logo_animation further down.
        scene_object.transform.Find("PageScroll/area_1").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_2").localPosition 
            = new Vector3(0, 0, 0);
        scene_object.transform.Find("PageScroll/area_3").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_10").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_11").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_2/stselect_bg").localPosition 
            = new Vector3(0, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/time00").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/time_bar").localPosition 
            = new Vector3(1024, 0, 0);
        scene_object.transform.Find("PageScroll/area_20/Text01").localPosition 
            = new Vector3(1024, 0, 0);
        //みかくさはずし
        scene_object.transform.Find("PageScroll/area_0/char").gameObject.active = false;

        /* ** 入力判定 ** */
        if (tmp_touchX == -1 && tmp_touchY == -1) {
            // Release on a button from 1 to 3: that number becomes DP_main._stage and DP_main
            // receives set_end_taskflag. Ids 9 (back) and SOUND_BUTTON_X are excluded from this
            // test.
            if (button_no != 0 && button_no != 9 && button_no != SOUND_BUTTON_X) {
                _Main.GetComponent<DP_main>()._stage = button_no;
                _Main.SendMessage("set_end_taskflag");

                button_no = 0;
                Play_SE(1);
                // Clearing the flag lets the music start again once this screen is entered anew.
                sound_change_flag = false;        //　次の画面の為
                return;
            }
            // Back rebuilds the title state: logo position, parked buttons and a new ball layout.
            if (button_no == 9) {
                title_sequence = TITLE_SEQUENCE_TITLE;
                logo_animation_init("PageScroll/area_1/t_logo00", 90, 253, 1);
                button_position_init();
                //ボール出現設定
                for (int i = 0; i < BALL_MAX; i++) {
                    ball_X[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
                    ball_Y[i] = Random.Range(BALL_POS_MIN, BALL_POS_MAX);
                    while (ball_VX[i] == 0f && ball_VY[i] == 0f) {
                        ball_VX[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
                        ball_VY[i] = Random.Range(BALL_SPEED_MIN, BALL_SPEED_MAX);
                    }
                    ball_animation_init(Ball_name[i], ball_X[i], ball_Y[i], 1f);
                }
                Play_SE(2);
                button_no = 0;
                return;
            }
            if (button_no == SOUND_BUTTON_X) {
                Debug.Log("ST_SELECT:sound_change_flag = " + sound_change_flag);
                button_no = 0;   //多重検知防止
            }
        }

        Transform button_object_tmp = scene_object.transform.Find("PageScroll/area_2");

        // Screen tops of the stage buttons, used both for the local y (360 - btn_y) and for the
        // hit boxes.
        int[] btn_y = { 376, 458, 540 };

        // Each step moves a button 35 left from x 550, and it snaps to TIT_WALL_R - 24 = 216 when
        // it gets there. Button 0 after 10 steps: 550 - 350 = 200 <= 216, so it snaps and is done.
        for (int i = 0; i < TITLE_BUTTON_MAX; i++) {
            if (button_move_flag[i] == false) {
                //ボタンの動き
                if (i != 0) {
                    //　前のボタンの座標によって動くかどうかを決める.
                    if ((550 - (BUTTON_MOVE_NUM * button_move_cnt[i - 1]) <= 400)) {
                        // A later button waits until 550 - 15 * (previous count) <= 400, that is,
                        // until the previous count reaches 10. Button i-1 is handled first in the
                        // same pass, so each button starts on the frame the one before it
                        // finishes.
                        button_move_cnt[i] += 1;
                        button_object_tmp.Find(("button0" + i)).localPosition 
                            = new Vector3(550 - (35 * button_move_cnt[i]), TIT_WALL_D - btn_y[i], 2);
                        button_object_tmp.Find(("button1" + i)).localPosition 
                            = new Vector3(550 - (35 * button_move_cnt[i]), TIT_WALL_D - btn_y[i], 3);
                        if ((550 - (35 * button_move_cnt[i]) <= TIT_WALL_R - 24)) {
                            button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(TIT_WALL_R - 24, TIT_WALL_D - btn_y[i], 2);
                            button_object_tmp.Find(("button1" + i)).localPosition = new Vector3(TIT_WALL_R - 24, TIT_WALL_D - btn_y[i], 3);
                            button_move_flag[i] = true;
                        }
                    }
                }
                else {
                    button_move_cnt[i] += 1;
                    button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(550 - (35 * button_move_cnt[i]), TIT_WALL_D - btn_y[i], 2);
                    button_object_tmp.Find(("button1" + i)).localPosition = new Vector3(550 - (35 * button_move_cnt[i]), TIT_WALL_D - btn_y[i], 3);
                    if ((550 - (35 * button_move_cnt[i]) <= TIT_WALL_R - 24)) {
                        button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(TIT_WALL_R - 24, TIT_WALL_D - btn_y[i], 2);
                        button_object_tmp.Find(("button1" + i)).localPosition = new Vector3(TIT_WALL_R - 24, TIT_WALL_D - btn_y[i], 3);
                        button_move_flag[i] = true;
                    }
                }
            }
        }

        // Touches on the stage buttons are accepted only after the last button has finished
        // sliding in.
        if (button_move_flag[2] == true) {
            for (int i = 0; i < TITLE_BUTTON_MAX; i++) {
                //ボタンタッチ
                if (tmp_touchX > 24 && tmp_touchX < 328
                    && tmp_touchY > btn_y[i] && tmp_touchY < btn_y[i] + 57) {
                        //OKボタン
                        button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(1024, TIT_WALL_D - btn_y[i], 3);
                        // The pressed image sits at TIT_WALL_U + 574 = 214, 2 left of and 2 lower
                        // than the resting x of 216.
                        button_object_tmp.Find(("button1" + i)).localPosition = new Vector3(TIT_WALL_U + 574, TIT_WALL_D - btn_y[i] - 2, 2);
                        if (button_no != (i + 1)) {
                            button_no = i + 1;   //多重検知防止
                        }
                }
                else {
                    //通常
                    button_object_tmp.Find(("button0" + i)).localPosition = new Vector3(TIT_WALL_R - 24, TIT_WALL_D - btn_y[i], 3);
                    button_object_tmp.Find(("button1" + i)).localPosition = new Vector3(1024, TIT_WALL_D - btn_y[i] - 2, 2);
                    if (button_no == (i + 1)) {
                        button_no = 0;   //多重検知防止
                    }
                }
            }
        }

        //戻るボタンタッチ
        if (tmp_touchX > 410 && tmp_touchX < 471
            && tmp_touchY > 660 && tmp_touchY < 717) {
            // Same back box as in help. While held, button_no is 9.
            button_object_tmp.Find("button09").localPosition = new Vector3(1024, -300, 3);
            button_object_tmp.Find("button19").localPosition = new Vector3(-172, -302, 3);
            if (button_no != 9) {
                button_no = 9;   //多重検知防止
            }
        }
        else {
            //通常
            button_object_tmp.Find("button09").localPosition = new Vector3(-170, -300, 3);
            button_object_tmp.Find("button19").localPosition = new Vector3(1024, -302, 3);
            if (button_no == 9) {
                button_no = 0;   //多重検知防止
            }
        }

        //ロゴのアニメーション.
        logo_animation("PageScroll/area_2/txt_00", 208, 135, 30, 1, LOGO_MOVE_NUM);

        //サウンドボタン.
        if (tmp_touchX > SOUND_BUTTON_X && tmp_touchX < SOUND_BUTTON_X + SOUND_IMG_W
            && tmp_touchY > SOUND_BUTTON_Y && tmp_touchY < SOUND_BUTTON_Y + SOUND_IMG_H) {

            //音あり.
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                // The sound button works as in help_controll, with the same -794 offset.
                pict_sound_button("PageScroll/area_1/sound_button01", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "*******("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")*******");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = true;
                    Stop_sound();
                }
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button03", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                Debug.Log(sound_change_flag + "("
                    + tmp_touchX + " , "
                    + tmp_touchY + ")");
                if (button_no != SOUND_BUTTON_X) {
                    button_no = SOUND_BUTTON_X;
                    _Main.GetComponent<DP_main>().sound_play_flag = false;
                    Debug.Log(":soundF:" + _Main.GetComponent<DP_main>().sound_play_flag);
                    Play_BGM(1);
                }
            }
        }
        else {
            if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
                pict_sound_button("PageScroll/area_1/sound_button00", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button02", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            else {
                pict_sound_button("PageScroll/area_1/sound_button02", -794, SOUND_IMG_Y, 4);
                pict_sound_button("PageScroll/area_1/sound_button00", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button01", SOUND_IMG_X, SOUND_IMG_Y, -1);
                pict_sound_button("PageScroll/area_1/sound_button03", SOUND_IMG_X, SOUND_IMG_Y, -1);
            }
            if (button_no == SOUND_BUTTON_X) {
                button_no = 0;   //多重検知防止
            }
        }

    }

    /// <summary>
    /// Advances and draws the time gauge. When its counter runs out during WAIT_END, it creates the
    /// banner, moves to ADVERTISE and starts the music.
    /// </summary>
    private void set_timebar(bool bar_draw_flag)
    {
        // count grows by 0.12 per call, one call per _update in states 0, 1 and 6, so it counts
        // frames rather than elapsed time. Nothing here resets it.
        count += 0.12f;
        Transform bar = scene_object.transform.Find("PageScroll/area_20/time00");

        // The limit is LOGO_TIME + 17.12 = 20.12. count first exceeds it at about call 168 (168 *
        // 0.12 = 20.16).
        if (count <= LOGO_TIME + 17.12f) {
            if (bar_draw_flag == false) {
                // With false, the bar moves left 10 per unit of count from x -18. Its width
                // shrinks from 40000 by 2000 per unit and holds at 0 from count 20.
                bar.localPosition = new Vector3(-18 - 10 * count, -216, 0.5f);
                if ((40000 - 2000 * count) < 0) {
                    bar.localScale = new Vector3(0, 2600, 1);
                }
                else {
                    bar.localScale = new Vector3(40000 - 2000 * count, 2600, 1);
                }
            }
            else {
                // With true, x = 140 - 10 * count, held at -5 from count 14.5, and width = 2000 *
                // count, held at 29500 past count 14.75. Example: count 6 gives x 80 and width
                // 12000.
                if ((140 - 10 * count) >= -5) {
                    bar.localPosition = new Vector3(140 - 10 * count, TIT_WALL_U + 344, 2);
                }
                else {
                    bar.localPosition = new Vector3(-5, TIT_WALL_U + 344, 2);
                }
                if ((29500f - 2000 * count) < 0) {
                    bar.localScale = new Vector3(29500, 1700, 1);
                }
                else {
                    bar.localScale = new Vector3(0 + 2000 * count, 1700, 1);
                }
            }
        }
        else {
            // Counter used up. The bar is parked only in the false variant.
            Debug.Log("END!!!!!!!!!!");
            if (bar_draw_flag == false) {
                bar.localPosition = new Vector3(1024, 0, 0);
            }
            // Only WAIT_END moves on; in INITIALIZE or LOGO the counter can run out with no change
            // of state.
            if (title_sequence == TITLE_SEQUENCE_WAIT_END) {
                // The banner prefab is created only if GraphicsManager reports the banner as
                // loaded.
                if (GraphicsManager.banner_load_flag==true) {
                    banner_object = _Util.GetComponent<DP_util>().init_prefab_w_name(link_banner_prefab, "link_banner");
                }
                // From ADVERTISE on, _update stops calling set_timebar.
                title_sequence = TITLE_SEQUENCE_ADVERTISE;
                Play_BGM(1);
            }
        }
        // Text01 pulses on a 1.5 s cycle while the gauge runs.
        text_flash("PageScroll/area_20/Text01", 1.5f);
    }

    //ロゴのアニメーション
    public void logo_animation(string name, int set_x, int start_y, int max_y_move_num, int set_z, int move_num)
    {
        // Takes one step whenever more than ANI_TIME has passed since the last step, then restarts
        // that timer.
        if (logo_ani_num > ANI_TIME) {
            logo_ani_num = 0;
            logo_ani_time = Time.time;

            // The logo rises by move_num up to start_y + max_y_move_num, then falls back to
            // start_y. With start_y 135, max 30 and step 2, it goes 137, 139 ... 165 in 15 steps,
            // then 163 ... 135 in 15 steps.
            if (ani_flag == false) {
                ani_num = ani_num + move_num;
                scene_object.transform.Find(name).localPosition
                    = new Vector3(set_x, start_y + ani_num, set_z);
                if (start_y + ani_num >= start_y + max_y_move_num) {
                    //最高位.
                    ani_flag = true;
                    ani_num = 0;
                }
            }
            else {
                ani_num = ani_num + move_num;
                scene_object.transform.Find(name).localPosition = new Vector3(set_x, start_y + max_y_move_num - ani_num, set_z);
                if (ani_num >= max_y_move_num) {
                    //最高位.
                    ani_flag = false;
                    ani_num = 0;
                }
            }
        }
    }

    //ロゴのアニメーション
    public void title_logo_animation(string name, int set_x, int start_y, int max_y_move_num, int set_z, int move_num)
    {
        // Writes the logo at start_y + ani_num without stepping, so it holds whatever offset
        // logo_animation or logo_animation_init left.
        scene_object.transform.Find(name).localPosition
            = new Vector3(set_x, start_y + ani_num, set_z);
    }

    //ロゴの初期設定
    public void logo_animation_init(string name, int set_x, int set_y, int set_z)
    {
        // Restarts the step timer and the bob state, and also resets the scale fields.
        logo_ani_num = 0;
        logo_ani_time = Time.time;
        //拡大リセット
        ani_flag = false;
        ani_num = 0;
        scale_flag = false;
        scale_change_flag = false;
        scale_y = 1f;
        scale_count = 0f;
        scene_object.transform.Find(name).localPosition
            = new Vector3(set_x, set_y, set_z);
    }

    //テキストの点滅処理
    public void text_flash(string name, float flash_span)
    {
        // A span of zero or less leaves the alpha as it was.
        if (flash_span > 0) {
            // Triangle wave: alpha rises from 0 to 1 over the first half of each span and falls
            // back over the second half. With span 1.5 and path_time 2.0, check_span 0.5 gives 0.5
            // / 0.75 ≈ 0.67; at 2.6, check_span 1.1 gives 0.4 / 0.75 ≈ 0.53.
            float check_span = path_time % flash_span;
            float set_alpha;

            if (check_span < flash_span / 2) {
                set_alpha = check_span / (flash_span / 2);
            }
            else {
                set_alpha = (flash_span - check_span) / (flash_span / 2);
            }

            // The colour is set to white, so only the alpha varies.
            scene_object.transform.Find(name).renderer.material.color = new Color(1f, 1f, 1f, set_alpha);
        }
    }

    //ボタン位置の初期化
    public void button_position_init()
    {
        // Returns both images of each stage button to x 550 and clears the counts and done flags,
        // so stage_select_controll slides them in again.
        int i = 0;
        Transform button_object_tmp = scene_object.transform.Find("PageScroll/area_2");
        int[] btn_y = { 376, 458, 540 };

        for (i = 0; i < TITLE_BUTTON_MAX; i++) {
            button_move_flag[i] = false;
            button_move_cnt[i] = 0;
            // Local y is TIT_WALL_D - btn_y, for example 360 - 376 = -16 for button 0.
            button_object_tmp.Find(("button0" + i)).localPosition 
                = new Vector3(550, TIT_WALL_D - btn_y[i], 2);
            button_object_tmp.Find(("button1" + i)).localPosition 
                = new Vector3(550, TIT_WALL_D - btn_y[i], 2);
        }
    }

    //ボールのアニメーション
    public void ball_animation_init(string Ball_name, float set_x, float set_y, float set_z)
    {
        // Restarts the shared ball step timer. The callers run this once per ball, so the last
        // call sets the timer.
        ball_ani_num = 0;
        ball_ani_time = Time.time;
        scene_object.transform.Find(Ball_name).localPosition = new Vector3(set_x, set_y, set_z);
    }

    /// <summary>
    /// Only writes the position; title_controll does the stepping.
    /// </summary>
    public void title_ball_animation(string Ball_name, float set_x, float set_y, float set_z)
    {
        scene_object.transform.Find(Ball_name).localPosition = new Vector3(set_x, set_y, set_z);
    }

    //サウンドボタン.
    public void pict_sound_button(string sound_img, int set_x, int set_y, int set_z)
    {
        // The callers pass z 4 for the icon to show and -1 for the other three.
        scene_object.transform.Find(sound_img).localPosition = new Vector3(set_x, set_y, set_z);
    }

    //●●●●●　BGM再生_関数.
    public void Play_BGM(int bgm_No)
    {
        Debug.Log("Play_BGM:No." + bgm_No + ":soundF:" + _Main.GetComponent<DP_main>().sound_play_flag);
        //もし音量がオッケーなら、BGM起動.
        if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
            _Sound.playBGM(bgm_No);
            sound_change_flag = true;
        }
    }

    //●●●●●　SE再生_関数.
    public void Play_SE(int se_No)
    {
        //もし音量がオッケーなら、SE起動.
        if (_Main.GetComponent<DP_main>().sound_play_flag == false) {
            // Sound effects follow the same mute flag but leave sound_change_flag alone.
            _Sound.playSE(se_No);
        }
    }

    //●●●●●　音楽ストップ.
    public void Stop_sound()
    {
        // Stops the music whatever the mute flag says, and clears sound_change_flag.
        _Sound.stopBGM();
        sound_change_flag = false;
    }

    // 描画処理.
    public void _draw()
    {
    }

    // 終了処理.
    public void _destroy()
    {
        // Removes the scene instance created in _initialize.
        Destroy(scene_object);
    }
}
