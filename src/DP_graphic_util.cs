/*
 * Places and manages a fixed pool of 3D text objects over a sprite camera, converting canvas
 * coordinates into camera-space positions. _initialize must run first: it finds SpriteCamera,
 * copies screen_offset_X into x_pitch, builds the pool inactive and sets the camera up as
 * orthographic. Callers then place text with the _addtext3DXY variants, which hand out slots from
 * the shared counter text3d_count. They set each slot's text, color, anchor or layer by its slot
 * number. The _Remove methods detach and deactivate slots. The class also starts deduplicated
 * emblem texture loads and swaps a renderer's shader between two public shaders.
 */
using UnityEngine;
using GraphicsUTIL;

public class DP_graphic_util : MonoBehaviour
{
	private const int SPRITE_NUM_MAX = 32;
	private const int TEXTURE_NUM_MAX = 4;
	private const int TEXT3D_NUM_MAX = 152;		// 3Dテキストの数
	private const int COMMON_TEXTURE = 100;
	private GameObject _main;
	private GameObject _Cpanel;
	private GameObject _act_cam;
	private GameObject _sprite_camera;
	private GameObject _sprite_camera2;
	
	
	//Sprite3Dのため
	private GameObject[] text_obj = new GameObject[TEXT3D_NUM_MAX];	// 3Dテキストのオブジェクト
	/// <summary>
	/// A true flag makes addtext3DXY shift that slot 4096 canvas units to the right, moving it off
	/// screen while the object stays active.
	/// </summary>
	private bool[] text_hide_flag = new bool[TEXT3D_NUM_MAX];
	
	//シェーダー
	public Shader shader_normal;
	public Shader shader_flush;

	public string id_str = string.Empty;
	public Material font_material;
	/// <summary>
	/// Read only when addtext3DXY sets the scale, so set_text3D_size affects later placements, not
	/// text already placed.
	/// </summary>
	private float font_size = 20.0f;
	public float draw_scale;
	public int render_count;
	public int texture3d_count;
	public int sprite3d_count;
	public int text3d_count;
	public float screen_offset_X;
	public float screen_offset_Y;
	public float screen_dotpitch;
	/// <summary>
	/// Half the view width in camera units, copied from screen_offset_X; canvas x 0 maps to
	/// -x_pitch and the right edge to +x_pitch.
	/// </summary>
	private float x_pitch;
	public string _LoadTextureName;
	public GameObject Sprite_prefab;
	public GameObject Text3D_prefab;
	public GameObject Emblem_prefab;
	
	public void Start()
	{
	}
	
	// ---------------------- 3D 貼り絵 ----------------------
	
	public void _initialize()
	{
		_sprite_camera = GameObject.Find("SpriteCamera");
		x_pitch = screen_offset_X;
		Sprite3D_initialize();
		GraphicsManager.Initialize();
	}
	
	public void set_viewport(Camera tmp_cam)
	{
	}
	
	/** パネル座標からCanbakセンチメートル単位の座標に置きかえる */
	public float Panelpos_to_Canbaspos(float panelpos)
	{
		// Divides by the pixels per canvas unit; for example, with draw_scale 2, panel position
		// 100 becomes canvas 50.
		return panelpos / draw_scale;
	}
	
	public float Canbaspos_to_Panelpos(float Canbaspos)
	{
		return Canbaspos * draw_scale;
	}
	
	/** Canvasから値を取り出す //ばなーの高さ分を引いておく 上に足しているb */
	public float get_CanbassizeY()
	{
		// Canvas height minus 80 plus the banner height; for example, a 1440 px screen at
		// draw_scale 2 gives 640 plus the banner height.
		return (Screen.height/draw_scale)-80.0f+GraphicsManager.Gree_banner_height;
	}
	
	private void Sprite3D_initialize()
	{
		
		// Each object is named "3Dtext"+i; set_text3D_string and set_text3D_dialoglayer rely on
		// this name to check that a slot exists.
		for(int i=0; i<TEXT3D_NUM_MAX; i++)
		{
			text_obj[i] = Instantiate(Text3D_prefab) as GameObject;
			text_obj[i].transform.name = "3Dtext" + i;
			
			//テキスト用のマテリアルセット
			text_obj[i].renderer.material = font_material;
			
			// The pool starts inactive; addtext3DXY reactivates a slot the first time it is used.
			text_obj[i].active = false;
			text_hide_flag[i] = false;
		}
		
		set_camera_for_sprite();
	}
	
	private void set_camera_for_sprite()
	{
		// Resets the rotation before turning 180° about Y, so repeated calls do not accumulate
		// rotation; the camera then sits at z=2 facing back along -Z.
		_sprite_camera.transform.rotation = Quaternion.identity;
		_sprite_camera.transform.Rotate(0,180,0);
		_sprite_camera.transform.localPosition = new Vector3(0,0,2);
		_sprite_camera.camera.orthographic = true;
		screen_offset_Y = -1.0f;
		// Stored as negative canvas-units-to-camera-units spacing: twice the offset spread over
		// the canvas width.
		screen_dotpitch = -( screen_offset_X * 2.0f / GraphicsManager.CANVAS_SIZE_X);
	}
	
	public void _setLoadTextureName(string filename)
	{
		_LoadTextureName = filename;
	}
	
	
	public void _RemoveAllTexture3D_without_common()
	{

	}
	
	
	public void _RemoveAllTexture3D()
	{
	}
	
	public void _RemoveAllSprite3D()
	{
	}
	
	/*
	 * emblem読み出し起動
	 */
	string emblem_file_hold;
	public void _EmblemTextureLoad(string directryname)
	{
		// A load count of zero clears the remembered name, so a retry reloads the same emblem.
		if (GraphicsManager.LoadCount == 0) {
			// リトライ時に
			emblem_file_hold = string.Empty;
		}
		
		// Skips the request when the name matches the last one started; the name comes from
		// _LoadTextureName, which _setLoadTextureName or set_string must set first.
		if (emblem_file_hold == _LoadTextureName) {
			// 直前に読み込んだエンブレムと同じ場合読み込みをしない
			return;
		}
		emblem_file_hold = _LoadTextureName;
		StartCoroutine(GraphicsManager.LoadTexWebCommonPanel(
			directryname,
			_LoadTextureName,
			false));
	}
	
	public void _RemoveText3D(int code)
	{
		// Only active slots are detached and deactivated; inactive slots are left as they are.
		if(text_obj[code].active)
		{
			text_obj[code].transform.parent = null;
			text_obj[code].active = false;
		}
	}
	
	public void _RemoveAllText3D()
	{
		for(int i=0;i<TEXT3D_NUM_MAX;i++)
			_RemoveText3D(i);
		
		// Resetting the counter makes the next plain addtext3DXY call start again at slot 0.
		text3d_count = 0;
	}
	
	public void _RemoveAllText3D_range(int[] param)
	{
		// An end of -1 means through the last slot, and the end is exclusive; the caller's array
		// is modified. For example, {128,-1} clears slots 128 to 151.
		if(param[1] == -1)	param[1] = TEXT3D_NUM_MAX;
		for(int i=param[0];i<param[1];i++)
			_RemoveText3D(i);

		// The shared counter resets to 0 even though only the given range was cleared.
		text3d_count = 0;
	}
	
	private void clear_text3d_count()
	{
		text3d_count = 0;
	}
	
	public int _addtext3DXY(float[] parameter)
	{
		int ret = 0;
		
		// Layout: [x, y, anchor, priority?, id?]; any other length places nothing and returns 0.
		if(parameter.Length == 3)
			ret = addtext3DXY(0,parameter[0],parameter[1],(int)parameter[2]);
		else if(parameter.Length == 4)
			ret = addtext3DXY(0,parameter[0],parameter[1],(int)parameter[2],parameter[3]);
		else if(parameter.Length == 5)
			ret = addtext3DXY(0,parameter[0],parameter[1],(int)parameter[2],parameter[3],(int)parameter[4]);
		
		return ret;
	}
	
	/// <summary>
	/// Same as _addtext3DXY, but slots are counted from 128.
	/// </summary>
	public int _addtext3DXY_addcount128(float[] parameter)
	{
		int ret = 0;
		
		if(parameter.Length == 3)
			ret = addtext3DXY(128,parameter[0],parameter[1],(int)parameter[2]);
		else if(parameter.Length == 4)
			ret = addtext3DXY(128,parameter[0],parameter[1],(int)parameter[2],parameter[3]);
		else if(parameter.Length == 5)
			ret = addtext3DXY(128,parameter[0],parameter[1],(int)parameter[2],parameter[3],(int)parameter[4]);
		
		return ret;
	}
	/// <summary>
	/// Same as _addtext3DXY, but slots are counted from 140.
	/// </summary>
	public int _addtext3DXY_addcount140(float[] parameter)
	{
		int ret = 0;
		
		if(parameter.Length == 3)
			ret = addtext3DXY(140,parameter[0],parameter[1],(int)parameter[2]);
		else if(parameter.Length == 4)
			ret = addtext3DXY(140,parameter[0],parameter[1],(int)parameter[2],parameter[3]);
		else if(parameter.Length == 5)
			ret = addtext3DXY(140,parameter[0],parameter[1],(int)parameter[2],parameter[3],(int)parameter[4]);
		
		return ret;
	}
	
	private void reactivate_text3D(int code)
	{
		// Restores opaque white, no parent, layer 10 and middle-center anchor, undoing color,
		// dialog-layer and anchor changes from earlier use.
		Color tmp_col = new Color(1.0f,1.0f,1.0f,1.0f);
		text_obj[code].renderer.material.color = tmp_col;
		text_obj[code].transform.parent = null;
		text_obj[code].layer = 10;
		text_obj[code].active = true;
		TextMesh temptext = text_obj[code].GetComponent<TextMesh>();
		temptext.anchor = TextAnchor.MiddleCenter;
	}
	
	/**
	count_offset = 0 --- 画像の座標指定を移動するために、通常は　0
	x,y,master --- 座標指定。　master = 原点指定(MIDDLE_RIGHT　など)
	*/
	private int addtext3DXY(int count_offset,float x,float y,int master,float priority = -0.3f,int id = -1)
	{
		// A given id moves the shared counter, so the slot becomes id + offset and later calls
		// continue from there.
		if(id != -1)	text3d_count = id;
		
		// For example, a counter of 5 with offset 128 uses slot 133.
		int c = text3d_count + count_offset;
		
		if(c >= TEXT3D_NUM_MAX)
		{
			GraphicsManager.DebugLog("3D Text Max OVER!!!!!!!!!!!!!!!!!!!!!!!");
			// On overflow nothing is placed and the counter does not advance; the caller gets the
			// previous slot number.
			return (c-1);
		}
		
		// A slot that is still active is not reset, so it keeps its previous color, layer and
		// anchor.
		if(!text_obj[c].active)
			reactivate_text3D(c);
		
		Vector3 tmp_vec = new Vector3(0.0f,0.0f,0.0f);
		
		y -= GraphicsManager.Gree_banner_height;
		
		if(text_hide_flag[c])		x += 4096.0f;
		
		// Maps canvas x linearly: 0 goes to -x_pitch and CANVAS_SIZE_X goes to +x_pitch.
		tmp_vec.x =  x/GraphicsManager.CANVAS_SIZE_X*(x_pitch*2.0f)-x_pitch;
		// Converts to pixels and then to the range 1 to -1 from top to bottom; for example,
		// Screen.height 1440, draw_scale 2 and y 360 give 0.
		tmp_vec.y =  -((y*draw_scale)/Screen.height*2.0f)+1.0f;
		tmp_vec.z = priority;
		
		// Resets to the origin first, so Translate places the text in absolute terms instead of
		// adding to its last position.
		text_obj[c].transform.localPosition = new Vector3(0,0,0);
		text_obj[c].transform.Translate(tmp_vec);
		// The scale grows with font_size and x_pitch; font_size 23 gives 0.042·x_pitch on both
		// axes.
		text_obj[c].transform.localScale = new Vector3(0.042f*font_size*x_pitch/23.0f,0.042f*font_size*x_pitch/23.0f,1.0f);
		
		text3d_count ++;
		
		return c;
	}
	
	
	/*
	 * カウントのセットを外部から行う
	 */
	private void set_text3d_count(int num)
	{
		text3d_count = num;
	}
	public void set_string(string text)
	{
		_LoadTextureName = text;
	}
	
	public void set_text3D_string(int code)
	{
		// GameObject.Find returns only active objects, so the text is set only on slots that are
		// currently placed.
		GameObject tmp_obj = GameObject.Find("3Dtext"+code);
		
		if(tmp_obj != null)
		{
			TextMesh tmp_textmesh = text_obj[code].GetComponent<TextMesh>();
			// The text comes from _LoadTextureName, so set_string must be called before this.
			tmp_textmesh.text = _LoadTextureName;
		}
	}
	
	public void set_text3D_anchor(int code,TextAnchor acr)
	{
		TextMesh temp_mesh = text_obj[code].GetComponent<TextMesh>();
		temp_mesh.anchor = acr;
	}
	
	public void set_text3D_size(int size)
	{
		font_size = size;
	}
	
	public void _set_text3D_color(float[] parameter)
	{
		// Layout: [slot, r, g, b, a]; the color lasts until reactivate_text3D resets it.
		Color tmp_col = new Color(parameter[1],parameter[2],parameter[3],parameter[4]);
		text_obj[(int)parameter[0]].renderer.material.color = tmp_col;
	}
	
	public void set_text3D_dialoglayer(int code)
	{
		GameObject tmp_obj = GameObject.Find("3Dtext"+code);
		
		if(tmp_obj != null)
		{
			// Layer 13 is applied only to active slots; reactivating a slot returns it to layer
			// 10.
			text_obj[code].layer = 13;
		}
	}
	
	public void set_text3D_hide_flagOn(int code)
	{
		text_hide_flag[code] = true;
	}
	public void set_text3D_hide_flagOff(int code)
	{
		text_hide_flag[code] = false;
	}
	
	//指定のオブジェクトのシェーダーを点滅用のシェーダーに変更する
	public void _sprite_shader_flush(GameObject tmp_obj)
	{
		tmp_obj.renderer.material.shader = shader_flush;
	}
	//指定のオブジェクトのシェーダーを通常のに戻す
	public void _sprite_shader_normal(GameObject tmp_obj)
	{
		tmp_obj.renderer.material.shader = shader_normal;
	}
}
