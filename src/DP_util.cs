/*
 * Converts screen pixels into a 480×720 canvas and keeps per-frame touch state, using -1 for no
 * valid touch, plus the movement since the last frame. _initialize must run before touch reads and
 * prefab placement, because it derives draw_scale, y_pitch and y_offset from the screen size. It
 * also opens the banner link on release, instantiates scene prefabs under a fixed name, and
 * formats zero-padded numbers.
 */
using UnityEngine;
using GraphicsM;

public class DP_util : MonoBehaviour 
{
	private const int CANVAS_SIZE_X = 480;
	private const int CANVAS_SIZE_Y = 720;
	
	public static string banner_url = null;
	public float screen_size_x;
	public float y_pitch;
	public float y_offset;
	public float draw_scale;
	
	//タッチ座標用
	public float touch_x;
	public float touch_y;
	private float touch_xBAK;
	private float touch_yBAK;
	public float slide_x;
	public float slide_y;
	
	int button_no;
	
	public void _initialize()
	{
		//Y軸ピッチ計算
		screen_size_x = Screen.width;
		// Pixels per canvas unit; for example, a 960 px wide screen gives 2.
		draw_scale = screen_size_x / CANVAS_SIZE_X;
		
		// Width × 1.5 / height, which is 1 for a 2:3 screen; for example, 960×1440 gives 1.0.
		y_pitch = (screen_size_x / 2.0f) * 3.0f;
		y_pitch = y_pitch / Screen.height;
		
		y_offset = (Screen.height / draw_scale);
		// Vertical margin that centers the canvas; for example, 960×1920 gives (960−720)/2 = 120.
		y_offset = (y_offset - CANVAS_SIZE_Y) / 2.0f;
		
		button_no = 0;

	}
	
	public void linkbanner_controll()
	{
		
		// Fires on release: a press in the top 75-unit band arms button_no, and the first frame
		// with no touch opens the link.
		if (touch_x == -1 && touch_y == -1 && button_no == 1) {
			if(banner_url != null)
			{
				// A value without "://" is treated as a store package id and appended to the store
				// URL.
				Application.OpenURL(banner_url.Contains("://") ? banner_url : "https://play.google.com/store/apps/details?id="+banner_url);
			}
			
			button_no = 0;
			return;
		}
		
		if (touch_x > 0 && touch_x < CANVAS_SIZE_X && touch_y > 0 && touch_y < 75) {
			button_no = 1;
		}
	}
	
	public GameObject init_prefab(GameObject tmp_prefab)
	{
		if(GameObject.Find("scene_object") != null)
		{
			// Destroys any existing instance with the same name before creating a new one.
			Destroy(GameObject.Find("scene_object"));
		}
		
		GameObject tmp_scene_object = Instantiate(tmp_prefab) as GameObject;
		tmp_scene_object.transform.localScale = new Vector3(y_pitch/30f,y_pitch/30f,1f);
		tmp_scene_object.transform.localPosition = new Vector3(0,0,0);
		// The prefab must have a "PageScroll" child, which is shifted down by y_offset.
		tmp_scene_object.transform.Find("PageScroll").localPosition = new Vector3(0,y_offset,0);
		tmp_scene_object.transform.name = "scene_object";
		return tmp_scene_object;
	}
	
	public GameObject init_prefab_w_name(GameObject tmp_prefab, string name)
	{
		if(GameObject.Find(name) != null)
        {
			Destroy(GameObject.Find(name));
		}
		
		GameObject tmp_scene_object = Instantiate(tmp_prefab) as GameObject;
		tmp_scene_object.transform.localScale = new Vector3(y_pitch/30f,y_pitch/30f,1f);
		tmp_scene_object.transform.localPosition = new Vector3(0,0,0);
		tmp_scene_object.transform.Find("PageScroll").localPosition = new Vector3(0,y_offset,0);
		tmp_scene_object.transform.name = name;
		return tmp_scene_object;
	}

	
	public void BannerUrlSet(string url){
		
		banner_url = url;
	}
	
	
	
	void set_touch_point_and_trigger()
	{
		bool can_get;
		Vector3 touch_point = new Vector3();
		touch_point.x = 0;
		touch_point.y = 0;
		
		can_get = false;
		if (Input.touches.Length > 0) {
			touch_point = Input.touches[0].position;
			
			can_get = true;
		} else if (Input.GetButton("Fire1")) {
			touch_point = Input.mousePosition;
			can_get = true;
		}
		touch_xBAK = touch_x;
		touch_yBAK = touch_y;
		
		if (can_get) {
			// Flips y so that 0 is the top of the screen, giving Screen.height − y.
			touch_point.y = -(touch_point.y - Screen.height /2) + Screen.height/2;
			touch_x = touch_point.x / draw_scale;
			touch_y = touch_point.y / draw_scale;
			
			// 念のため値範囲チェック
			if (touch_x < 0 || touch_x > CANVAS_SIZE_X || touch_y < 0 || touch_y > CANVAS_SIZE_Y) {
				touch_x = -1;
				touch_y = -1;
			}
		} else {
			touch_x = -1;
			touch_y = -1;
		}
		
		
		// Slide is measured only when both this frame and the last had a valid touch; otherwise it
		// is zero.
		if(touch_x != -1 && touch_xBAK != -1 && touch_y != -1 && touch_yBAK != -1)
		{
			slide_x = touch_x - touch_xBAK;
			slide_y = touch_y - touch_yBAK;
		}
		else
		{
			slide_x = 0f;
			slide_y = 0f;
		}
	}
	
	
	public string set_string_num_by_digited(int digit,int num)
	{
		int i;
		string padding;
		
		int digit_calc = num;
		int font_digit = 1;
		
		// Counts decimal digits and pads with zeros; for example, digit 4 and num 37 give "0037",
		// and a wider number is returned unpadded.
		while(digit_calc >= 10)
		{
			digit_calc /= 10;
			font_digit++;
		}
		
		padding = "";
		for(i=0;i<(digit - font_digit);i++) padding+="0";
			
		return padding+num;
	}
}
