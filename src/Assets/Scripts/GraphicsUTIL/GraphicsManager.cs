/*
 * Keeps a static sprite and text registry and turns it into Unity scene objects. Textures are
 * cached in texture_list, either loaded from Resources or downloaded by coroutines. ISpriteData
 * types register GData tables with SetGData, and the Add* calls copy entries into list (main
 * layer) or list_toplayer (top layer), returning indices that the Change* and Remove* calls take.
 * Flush and FlushTop walk those lists, building or reusing quads from Sprite_prefab and handing
 * text to the DP_graphic_util component on Script_GrpUtil. Initialize must run before drawing,
 * since it caches the prefab and the canvas-to-world mapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GraphicsUTIL
{
    public class GraphicsManager : MonoBehaviour
    {
        /// <summary>
        /// SetSpriteGData subtracts this from every textured sprite's y, both in Screen_pos (scaled
        /// by draw_scale) and in the world position (scaled by screen_dotpitch), so raising it
        /// moves all textured sprites up by that many canvas units.
        /// </summary>
        public static int Gree_banner_height = 2;
        public static int Gree_banner_height2 = 2;
        
        
        public static float web_loading_wait = 0.3f;
        public static float web_loading_timecount = 0;
        
        public static float web_checking_wait = 0.3f;
        public static float web_checking_timecount = 0;

        /// <summary>
        /// Base address for LoadTexWeb, LoadTexWebCommonPanel and LoadTexWebBanner; each request
        /// goes to URL + directory or folder + file name.
        /// </summary>
        private static readonly string URL = CybeDex.Config.BASE_URL+"/resource/";

        /// <summary>
        /// Shared texture cache keyed by name. Web loaders prefix their keys with "Web/",
        /// "WebCommonPanel/" or "WebText/", so one file name fetched by different loaders lands
        /// under different keys. RemoveTexture decides what to drop by the first '/'-separated
        /// segment of the key.
        /// </summary>
        public static Dictionary<string, UnityEngine.Texture> texture_list = new Dictionary<string, Texture>();
        /// <summary>
        /// Main draw list of boxed GData entries. RemoveOneSprite leaves a null hole instead of
        /// shifting, so indices handed out earlier stay valid; Flush, SetViewLimit and the
        /// brightness helpers skip null slots.
        /// </summary>
        public static ArrayList list = new ArrayList();
        /// <summary>
        /// Top-layer draw list that FlushTop draws. It has no null holes: the generic remover uses
        /// List.Remove, which shifts every later index down by one.
        /// </summary>
        public static List<GData> list_toplayer = new List<GData>();
        /// <summary>
        /// Per-type GData tables keyed by typeof(T).ToString(), for example
        /// "GraphicsUTIL.SD_Dialog". GetGData reads this with the dictionary indexer, so it throws
        /// KeyNotFoundException for a type that never went through SetGData.
        /// </summary>
        public static Dictionary<string, GData[]> dictionary_inst = new Dictionary<string, GData[]>();
        /// <summary>
        /// Per-type y offsets that Flush (textures) and SetString (main-layer text) add to y at
        /// draw time; FlushTop does not apply them to top-layer textures.
        /// </summary>
        public static Dictionary<string, float> dictionary_offsety = new Dictionary<string, float>();
        /// <summary>
        /// Per-type colour overrides. When a type is present, Flush draws each main-layer entry of
        /// that type with this colour instead of the entry's own.
        /// </summary>
        public static Dictionary<string, Color> dictionary_brightness = new Dictionary<string, Color>();
        /// <summary>
        /// Per-type clip rectangles. GetClipedY and GetClipedTexH read only the height, treating it
        /// as the lowest canvas y a sprite may reach.
        /// </summary>
        public static Dictionary<string, Rect> dictionary_clip = new Dictionary<string, Rect>();
        /// <summary>
        /// Cached lowest bottom edge per type, filled by SetViewLimit and read by GetViewLimit; it
        /// is only recomputed when SetViewLimit is called again.
        /// </summary>
        public static Dictionary<string,int> dictionary_viewlimit = new Dictionary<string,int>();
        /// <summary>
        /// Failure counts per file name, raised by RetryLoadTexWeb and RetryLoadTexCommonWeb.
        /// Counting stops once a name's count passes 5.
        /// </summary>
        public static Dictionary<string,int> image_retry_count = new Dictionary<string,int>();

        public static int sprite_count = 0;

        /// <summary>
        /// Reset to 0 at the start of each Flush and raised once for each text entry that Flush
        /// draws.
        /// </summary>
        private static int strcount = 0;

        //描画領域

        public static Rect Screen_pos;
        public static Rect Texture_pos;

        private static GameObject _main;
        private static GameObject _grp;
        private static GameObject _sprite_camera;
        private static GameObject _Cpanel;
        

        //色
        private static Color str_color = Color.white;
        private static Color sprite_color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		public static GData[] gtable;
		
		public static Material tmp_mat;
		public static float deta = 0;
		public static GameObject obj_text;
        private static GameObject[] text_obj = new GameObject[512];
        /// <summary>
        /// Cache of main-layer quad objects indexed by list slot. N3Dsprite_obj_flag marks the
        /// slots that hold an object, and N3Dsprite_id stores each slot's own index (textures) or
        /// its text id (strings). Flush indexes these arrays by list position, so the main list is
        /// bounded by SPRITE3D_NUM_MAX slots.
        /// </summary>
        private static GameObject[] N3Dsprite_obj = new GameObject[SPRITE3D_NUM_MAX];
        private static int[] N3Dsprite_id = new int[SPRITE3D_NUM_MAX];
        private static bool[] N3Dsprite_obj_flag = new bool[SPRITE3D_NUM_MAX];

        private static GameObject[] T3Dsprite_obj = new GameObject[SPRITE3D_NUM_MAX];

        /// <summary>
        /// Snapshot taken by SetOptionBrightnessColor before it recolours the main list, restored
        /// by index and cleared by SetOptionBrightnessColorOff. Null holes are stored as null so
        /// positions stay aligned.
        /// </summary>
        public static ArrayList old_list = new ArrayList();
        public static List<GData> old_list_toplayer = new List<GData>();
		
		//拡縮倍率
        public static float draw_scale;
        
        //テクスチャの個数
        public static int LoadCount
        {
            // Number of web texture loads still in flight. A coroutine raises it when a first
            // attempt starts and lowers it when the response has been handled.
            get
            {
                return load_count;
            }
        }

        //テクスチャの個数
        private static int load_count = 0;
        //テクスチャの個数
        private static int tex_count = 0;

        /// <summary>
        /// LoadTexWebBanner sets this to false when a banner download reports an error; this class
        /// only ever clears it.
        /// </summary>
        public static bool banner_load_flag = true;

        public static ArrayList img_www_list = new ArrayList();

        /// <summary>
        /// Caches the Script_GrpUtil object and reads the prefab, draw_scale and the
        /// canvas-to-world mapping values from its DP_graphic_util component. SetSpriteGData
        /// depends on all of these. Clearing every N3Dsprite_obj_flag makes later Flush calls build
        /// new quads instead of reusing cached objects from an earlier scene.
        /// </summary>
        public static void Initialize()
        {
            _grp = GameObject.Find("Script_GrpUtil");
            Sprite_prefab = _grp.GetComponent<DP_graphic_util>().Sprite_prefab;

            draw_scale = _grp.GetComponent<DP_graphic_util>().draw_scale;

            screen_offset_X = _grp.GetComponent<DP_graphic_util>().screen_offset_X;
            screen_offset_Y = _grp.GetComponent<DP_graphic_util>().screen_offset_Y;
            screen_dotpitch = _grp.GetComponent<DP_graphic_util>().screen_dotpitch;
            _Cpanel = GameObject.Find("Script_commonpanel");
            for (int i = 0; i < SPRITE3D_NUM_MAX; i++)
            {
                N3Dsprite_obj_flag[i] = false;
            }
        }

        #region テクスチャロード関数系
        /// <summary>
        /// Requires an earlier SetGData&lt;T&gt;. Walks T's table and loads from Resources each
        /// named texture that texture_list does not already hold.
        /// </summary>
        public static void Initialize<T>() where T : ISpriteData, new()
        {
            GData[] workdata = GetGData<T>();

            for (int i = 0; i < workdata.Length; i++)
            {
				if(!texture_list.ContainsKey(workdata[i].name))
				{
	                LoadTex(workdata[i].name);
				}
            }
        }

        /// <summary>
        /// Removes and destroys every cached texture except those whose first path segment is
        /// CommonPanel, FontTex, Avater or PreAction. A key without '/' is judged by the whole key.
        /// Keys are gathered first and removed afterwards, because changing a Dictionary while
        /// enumerating its Keys throws.
        /// </summary>
        public static void RemoveTexture()
        {
            ArrayList remove_list = new ArrayList();

            foreach (string key in texture_list.Keys)
            {
                string[] key_buf = key.Split(new char[] { '/' });

                if (key_buf[0].CompareTo("CommonPanel")!= 0 && key_buf[0].CompareTo("FontTex") != 0
                && key_buf[0].CompareTo("Avater")!=0 && key_buf[0].CompareTo("PreAction") != 0)
                {
                    remove_list.Add(key);
                }
            }
            for (int i = 0; i < remove_list.Count; i++)
            {
                GameObject.Destroy(texture_list[(string)remove_list[i]]);
                texture_list.Remove((string)remove_list[i]);
                tex_count--;
            }
        }
        /// <summary>//ドロ枠削除
        /// 
        /// </summary>
        /// <param name="directory"></param>
        public static void RemoveTexture(string directory)
        {
            // Removes the keys that have the same number of '/' segments and the same first
            // segment as directory. Example: "Web/a.png" (2 segments) removes "Web/b.png" but
            // keeps "Web/x/y.png" and "Avater/b".
            ArrayList remove_list = new ArrayList();

            foreach (string key in texture_list.Keys)
            {
                string[] key_buf = key.Split(new char[] { '/' });
                string[] key_buf2 = directory.Split(new char[] { '/' });

                if (key_buf2.Length == key_buf.Length && key_buf2[0].CompareTo(key_buf[0])==0)
                {
                    remove_list.Add(key);
                }
            }
            for (int i = 0; i < remove_list.Count; i++)
            {
                GameObject.Destroy(texture_list[(string)remove_list[i]]);
                texture_list.Remove((string)remove_list[i]);
                tex_count--;
            }
        }
        /// <summary>
        /// A duplicate name is ignored and the first texture stays in the cache; tex_count rises
        /// only when a texture is actually added.
        /// </summary>
        public static void AddTex(string name, Texture tex)
        {
            if (!texture_list.ContainsKey(name))
            {
                UnityEngine.Debug.Log("AddTex!!!!!!!!!!!!");
                texture_list.Add(name, tex);
                tex_count++;
            }
        }
        private static void LoadTex(string name)
        {
            // Resources.Load takes a path without an extension, so ".png" or ".jpg" is cut at the
            // last dot, for example "Bg/title.png" becomes "Bg/title". The test uses 0 < IndexOf,
            // so an extension at position 0 is not stripped.
            if (0 < name.IndexOf(".png") || 0 < name.IndexOf(".jpg"))
            {
                name = name.Substring(0, name.LastIndexOf("."));
            }

            // Skips empty names and names whose first '/' is the final character, such as "Bg/".
            // Instantiate caches a clone of the loaded asset, which is what RemoveTexture later
            // destroys.
            if (name.CompareTo(string.Empty) != 0 && name.IndexOf("/") != name.Length - 1)
            {
                AddTex(name, (Texture)Instantiate(Resources.Load(name)));
            }
        }
        public static IEnumerator LoadTexWeb_Player(string name, CallBack callback = null)
        {
            // Fetches name from the "player/" directory and caches it under "Web/" + name.
            return LoadTexWeb(name, "player/", callback, false);
        }

        public static IEnumerator LoadTexWeb_PlayerName(string name, CallBack callback = null)
        {
            // Every occurrence of "ABC" in the name is replaced with "1234" before the request
            // goes to "playername/".
            name = name.Replace("ABC", "1234");
            return LoadTexWeb(name, "playername/", callback, false);
        }
        public static IEnumerator LoadTexWeb(string name, string directory = "", CallBack callback = null, bool bRetry = false)
        {
            // A name without ".png" or ".jpg" gets ".png" appended; the cache key and the request
            // both use the extended name.
            if (name.IndexOf(".png") < 0 && name.IndexOf(".jpg") < 0)
            {
                name += ".png";
            }

            if (!texture_list.ContainsKey("Web/" + name))
            {
                // Retried calls pass bRetry = true so one logical load is counted only once in
                // load_count.
                if (!bRetry)
                {
                    load_count++;
                }

                WWW www = new WWW(URL + directory + name);

                string _name = name;

                // Suspends the coroutine until the download finishes; this method only does work
                // when it is run through StartCoroutine.
                yield return www;

                try
                {
                    if (www != null)
                    {
                        if (www.error != null || (0 < name.IndexOf(".png") && www.text.IndexOf("PNG") < 0))
                        {
                            DebugLog("error:" + www.error);
                            RetryLoadTexWeb(_name, directory, callback);
                            load_count--;
                        }
                        else
                        {
                            DebugLog("name : " + _name + " size : " + www.bytes.Length);

                            // The key is checked again because another coroutine for the same name
                            // may have cached it while this one was waiting on the download.
                            if (!texture_list.ContainsKey("Web/" + name))
                            {
                                AddTex("Web/" + name, www.texture);
                            }
                            if (callback != null)
                            {
                                // The callback runs only on success, after the texture is in the
                                // cache, so it can look the texture up by "Web/" + name.
                                callback();
                            }
                            load_count--;
                        }
                    }
                }
                catch
                {
                    // An exception while reading the response counts as a failure for name, like
                    // the error branch, but this path does not lower load_count.
                    RetryLoadTexWeb(_name, directory, callback);
                }
                
            }
        }
        /// <summary>
        /// Records a failed load by raising the name's count and issues no request itself. Once the
        /// count is 6 the early return stops further counting, so the stored value never goes above
        /// 6.
        /// </summary>
        public static void RetryLoadTexWeb( string name, string directory = "", CallBack callback = null )
        {
            if (5 < GetRetryCount(name))
            {
                return;
            }

            AddRetryCount(name);
        }
        /// <summary>
        /// Counts by file name only; the folder is not part of the key, so the same file name in
        /// two folders shares one count.
        /// </summary>
        public static void RetryLoadTexCommonWeb(string folder, string name)
        {
            if (5 < GetRetryCount(name))
            {
                return;
            }

            AddRetryCount(name);
        }
        public static int GetRetryCount( string key )
        {
            // A name that never failed reports 0.
            int count = 0;
            if (image_retry_count.ContainsKey(key))
            {
                count = image_retry_count[key];
            }
            return count;
        }
        public static void AddRetryCount( string key )
        {
            if (!image_retry_count.ContainsKey(key))
            {
                image_retry_count.Add(key, 1);
            }
            else
            {
                image_retry_count[key]++;
            }
        }
        /// <summary>
        /// Caches under "WebCommonPanel/" + name without the folder, so two folders holding the
        /// same file name share one cache entry. Unlike LoadTexWeb, this adds no extension and does
        /// not check the PNG signature.
        /// </summary>
        public static IEnumerator LoadTexWebCommonPanel(string folder, string name, bool bRetry=false)
        {
            if (!texture_list.ContainsKey("WebCommonPanel/" + name))
            {
                if (!bRetry)
                {
                    load_count++;
                }

                WWW www = new WWW(URL + folder + name);

                yield return www;
                
                try
                {
                    if (www != null)
                    {
                        DebugLog("name : " + name + " size : " + www.bytes.Length);
                        if (www.error != null)
                        {
                            RetryLoadTexCommonWeb(folder, name);
                            load_count--;
                        }
                        else
                        {
                            if (!texture_list.ContainsKey("WebCommonPanel/" + name))
                            {
                                AddTex("WebCommonPanel/" + name, www.texture);
                            }
                            load_count--;
                        }
                    }
                }
                catch
                {
                    RetryLoadTexCommonWeb(folder, name);
                    load_count--;
                }
                
            }
        }

        /// <summary>
        /// Uses the same "WebCommonPanel/" key space as LoadTexWebCommonPanel, so a banner and a
        /// panel image with the same name share one entry. On an error it clears banner_load_flag
        /// instead of counting a failure. The numbered logs mark how far the coroutine got.
        /// </summary>
        public static IEnumerator LoadTexWebBanner(string folder, string name, bool bRetry = false)
        {
            DebugLog("1");
            if (!texture_list.ContainsKey("WebCommonPanel/" + name))
            {
                DebugLog("2");
                if (!bRetry)
                {
                    load_count++;
                }
                DebugLog("3");
                WWW www = new WWW(URL + folder + name);
                yield return www;
                DebugLog("4");
                try
                {
                    DebugLog("5");
                    if (www != null)
                    {
                        DebugLog("6");
                        if (www.error != null)
                        {
                            DebugLog("7");
                            banner_load_flag = false;
                            load_count--;
                        }
                        else
                        {
                            DebugLog("8");
                            DebugLog("name : " + name + " size : " + www.bytes.Length);
                            if (!texture_list.ContainsKey("WebCommonPanel/" + name))
                            {
                                DebugLog("9");
                                AddTex("WebCommonPanel/" + name, www.texture);
                            }
                            DebugLog("10");
                            load_count--;
                        }
                        DebugLog("11");
                    }
                }
                catch
                {
                    DebugLog("LoadTexWebBanner:err");
                }
                
            }
        }

        /// <summary>
        /// Requests an image built by the server from name and caches it under "WebText/" + name;
        /// load_count spans the download.
        /// </summary>
        public static IEnumerator LoadPngString(string name)
        {
            if (!texture_list.ContainsKey("WebText/" + name))
            {
                load_count++;
                WWW www = new WWW(CybeDex.Config.BASE_URL+"m_index_test.php/user/create_img_string/" + name);

                yield return www;
                AddTex("WebText/" + name, www.texture);
                load_count--;
            }
        }
        #endregion

        public static string CheckHit<T>(float touch_x, float touch_y, int index)
            where T : ISpriteData, new()
        {
            Type type = typeof(T);

            // As a side effect this leaves gtable pointing at T's table.
            gtable = GetGData<T>();

            for (int i = 0; i < list.Count; i++)
            {
                int j = list.Count - i - 1;
                if (list[j] != null)
                {
                    GData data = (GData)list[j];
                    if (type.ToString().CompareTo(data.type) == 0 && data.script_name != string.Empty)
                    {
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Shared lookup for every generic accessor; it throws for a type that has not been
        /// registered through SetGData.
        /// </summary>
        public static GData[] GetGData<T>()
            where T : ISpriteData, new()
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            return dictionary_inst[typeName];
        }

        public static void SetGData<T>()
            where T : ISpriteData, new()
        {
            Type type = typeof(T);
            // A new T is created to obtain its gdata array. Calling again replaces the stored
            // table with the array from a fresh instance.
            T sgl = new T();
            string typeName = type.ToString();

           if (!dictionary_inst.ContainsKey(typeName))
            {
                dictionary_inst.Add(typeName, sgl.gdata);
            }
            else
            {
                dictionary_inst[typeName] = sgl.gdata;
            }
        }

        /// <summary>
        /// The offset is stored per type and applied at draw time, so entries already in the lists
        /// move on the next Flush without being changed themselves.
        /// </summary>
        public static void SetOffset<T>(float offy)
            where T : ISpriteData, new()
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            if (!dictionary_offsety.ContainsKey(typeName))
            {
                dictionary_offsety.Add(typeName, offy);
            }
            else
            {
                dictionary_offsety[typeName] = offy;
            }
        }

        private static float GetOffset(string key)
        {
            // A type without a stored offset gets 0.
            float offsety = 0;

            //保存されているか
            if (dictionary_offsety.ContainsKey(key))
            {
                offsety = dictionary_offsety[key];
            }

            return offsety;
        }

        /// <summary>
        /// Returns the drawn height shortened so the bottom edge y + h does not pass the clip
        /// height. Example with clip height 800: y=700, h=150 overshoots by 50, giving 100; y=900,
        /// h=50 overshoots by 150, and the negative result is raised to 0. Without a clip for the
        /// type, h is returned truncated to int.
        /// </summary>
        private static int GetClipedY(GData data)
        {
            if (dictionary_clip.ContainsKey(data.type))
            {
                Rect clip = dictionary_clip[data.type];

                float height = (data.y + data.h - (int)clip.height);
                if (height < 0)
                {
                    height = 0;
                }

                int clip_height = (int)(data.h - height);
                if (clip_height < 0)
                {
                    clip_height = 0;
                }

                return clip_height;
            }
            return (int)(data.h);
        }

        /// <summary>
        /// Same cut as GetClipedY, but the overshoot is measured from tex_h + h rather than from
        /// the sprite's y. Example with clip height 100: tex_h=64, h=64 overshoot by 28, giving 36.
        /// </summary>
        private static int GetClipedTexH(GData data)
        {
            if (dictionary_clip.ContainsKey(data.type))
            {
                Rect clip = dictionary_clip[data.type];

                float height = ((data.tex_h + data.h) - (int)clip.height);
                if (height < 0)
                {
                    height = 0;
                }

                int clip_height = (int)(data.tex_h - height);
                if (clip_height < 0)
                {
                    clip_height = 0;
                }

                return clip_height;
            }
            return (int)(data.tex_h);
        }

        /// <summary>
        /// These get and set helpers each reload T's table into the shared gtable field and touch
        /// entry no directly, relying on the array's own bounds check; gtable is left pointing at
        /// the last type touched.
        /// </summary>
        public static void SetX<T>(int no, float x) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].x = x;
        }

        public static void SetY<T>(int no, float y) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].y = y;
        }

        public static float GetX<T>(int no) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            return gtable[no].x;
        }

        public static float GetY<T>(int no) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            return gtable[no].y;
        }

        public static void SetW<T>(int no, float w) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].w = w;
        }

        public static void SetH<T>(int no, float h) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].h = h;
        }

        public static float GetW<T>(int no) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            return gtable[no].w;
        }

        public static float GetH<T>(int no) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            return gtable[no].h;
        }

        public static void SetTexX<T>(int no, float x) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].tex_x = x;
        }

        public static void SetTexY<T>(int no, float y) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].tex_y = y;
        }

        public static void SetTexW<T>(int no, float w) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].tex_w = w;
        }

        public static void SetTexH<T>(int no, float h) 
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].tex_h = h;
        }

        /// <summary>
        /// The name is the texture_list key looked up at draw time; the special name "FontTex"
        /// changes how GetDrawType classifies the entry.
        /// </summary>
        public static void SetTexName<T>(int no, string name)
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].name = name;
        }
        /// <summary>
        /// -----------------------------------------------------------------------------------------------------------------------------
        //スクリプト名設定
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="no"></param>
        public static void SetScript<T>(int no, string name)
            where T : ISpriteData, new()
        {
            // Checkscript_name matches this value by prefix.
            gtable = GetGData<T>();
            gtable[no].script_name = name;
        }

        public static void SetID<T>( int no, string id )
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            gtable[no].id = id;
        }
        //スプライト追加関数
        public static void AddSprite<T>(int no)
            where T : ISpriteData, new()
        {
            // The entry is stamped with T's type name and the current sprite_color and appended to
            // list. _depth is then moved just past the new last slot: with 3 entries, 0.2 + 3 *
            // 0.00001 = 0.20003.
            gtable = GetGData<T>();

            //スプライト描画
            Type type = typeof(T);
            string typeName = type.ToString();

            gtable[no].type = typeName;
            gtable[no].color = sprite_color;
            list.Add(gtable[no]);

            _depth = 0.2f + list.Count * SPRITE_DEPTH_STEP;
        }

        public static int AddSpriteStringTest<T>(float x, float y, string str, string script_name, TextAnchor anchor = TextAnchor.MiddleCenter)
            where T : ISpriteData, new()
        {
            Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
            int length = enc.GetByteCount(str);

            Type type = typeof(T);
            string typeName = type.ToString();

            // Creates a top-layer text entry at (x, y) carrying script_name, so Checkscript_name
            // can find it later; the returned index addresses list_toplayer.
            GData gdata = new GData(string.Empty, new Rect(x, y, 20, 20),script_name);
            gdata.type = typeName;
            gdata.str = str;
            gdata.anchor = anchor;
            gdata.color = str_color;

            list_toplayer.Add(gdata);

            return list_toplayer.Count - 1;
        }

        //配列番号を返す
        public static int Checkscript_name<T>(string script_name)
            where T : ISpriteData, new()
        {
            // Returns the first top-layer index whose type is T and whose script_name starts with
            // the given prefix, or -1. Example: "menu" matches "menu_ok". Entries with an empty
            // script_name are skipped, and a longer prefix than the stored name never matches.
            Type type = typeof(T);
            string typeName = type.ToString();

            for (int j = 0; j < list_toplayer.Count; j++)
            {
                //番号をそのまま使う
                int chk_i = j;
                GData data = list_toplayer[chk_i];
                if (typeName.CompareTo(data.type) == 0)
                {
                    if(data.script_name != string.Empty){
                        if (data.script_name.Length >= script_name.Length)
                        {
                            string scriptname = data.script_name.Substring(0, script_name.Length);
                            if (scriptname.CompareTo(script_name) == 0 )
                            {
                                return chk_i;
                            }
                        }
                    }
                }
                 
            }
            return -1;
        }

        //配列番号を返す
        public static int Checkscript_name(string script_name)
        {
            // Same prefix search as the generic overload, but it accepts entries of any type.
            for (int j = 0; j < list_toplayer.Count; j++)
            {
                //番号をそのまま使う
                int chk_i = j;
                GData data = list_toplayer[chk_i];
                if (data.script_name != string.Empty)
                {
                    if (data.script_name.Length >= script_name.Length)
                    {
                        string scriptname = data.script_name.Substring(0, script_name.Length);
                        if (scriptname.CompareTo(script_name) == 0)
                        {
                            return chk_i;
                        }
                    }
                }

            }
            return -1;
        }
        //スプライト追加関数
        public static void AddSprite_TopLayer<T>(int no)
            where T : ISpriteData, new()
        {
            // Appends T's entry no to the top layer without returning its index;
            // AddSprite_TopLayer2 does the same and returns the index.
            gtable = GetGData<T>();

            //スプライト描画
            Type type = typeof(T);
            string typeName = type.ToString();
            gtable[no].type = typeName;
            gtable[no].color = sprite_color;
            list_toplayer.Add(gtable[no]);
        }

        //数字返すype
        public static int AddSprite_TopLayer2<T>(int no)
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();

            //スプライト描画
            Type type = typeof(T);
            string typeName = type.ToString();
            gtable[no].type = typeName;
            gtable[no].color = sprite_color;
            list_toplayer.Add(gtable[no]);

            return list_toplayer.Count - 1;
        }

        public static int AddSpriteString_TopLayer2<T>(float x, float y, string str, TextAnchor anchor = TextAnchor.MiddleCenter)
            where T : ISpriteData, new()
        {
            Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
            int length = enc.GetByteCount(str);

            Type type = typeof(T);
            string typeName = type.ToString();

            // For text entries, w carries the font size that SetString passes to DP_graphic_util;
            // here it is 20 from the rectangle.
            GData gdata = new GData(string.Empty, new Rect(x, y, 20, 20));
            gdata.type = typeName;
            gdata.str = str;
            gdata.anchor = anchor;
            gdata.color = str_color;

            list_toplayer.Add(gdata);

            return list_toplayer.Count - 1;
        }

        public static int check(GData data)
        {
            // Returns -1 when no entry in list equals data.
            return list.IndexOf(data);
        }

        public static int AddSprite_ret_number<T>(int no)
            where T : ISpriteData, new()
        {
            gtable = GetGData<T>();
            int buf_i;

            //スプライト描画
            Type type = typeof(T);
            string typeName = type.ToString();
            gtable[no].type = typeName;
            gtable[no].color = sprite_color;

            //リストから空きを探す
            for (buf_i = 0; buf_i < list.Count; buf_i++)
            {
                if (list[buf_i] == null)
                {
                    list[buf_i] = gtable[no];
                    return buf_i;
                }
            }
            list.Add(gtable[no]);
            _depth = 0.2f + list.Count * SPRITE_DEPTH_STEP;

            return list.Count - 1;
        }

        public static Color SetSpriteColor(Color color)
        {
            // Returns the previous colour so a caller can restore it; only entries added
            // afterwards pick up the new colour.
            Color ret = sprite_color;
            sprite_color = color;

            return ret;
        }

        public static void AddFontTex_TopLayer<T>()
        {
        }
        //必ず描画
        public static void AddFontTex()
        {
            
        }

        public static void AddFontTex<T>()
        {
        }

        public static void RemoveFontTex()
        {
        }

        /// <summary>
        /// Stores T's clip, which GetClipedY and GetClipedTexH apply on the next Flush or FlushTop.
        /// </summary>
        public static void SetClip<T>(Rect rect)
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            if (!dictionary_clip.ContainsKey(typeName))
            {
                dictionary_clip.Add(typeName, rect);
            }
            else
            {
                dictionary_clip[typeName] = rect;
            }
        }

        public static void SetBrightness_OneSprite<T>(int no, Color color)
        {
            // Changes the colour of main-list entry no. A brightness override for its type in
            // dictionary_brightness still takes precedence in Flush.
            GData g_data= (GData)list[no];
            g_data.color = color;
            list[no] = g_data;
        }
        /// <summary>
        /// Overrides the colour of every main-layer entry of T from the next Flush on;
        /// ClearBrightness&lt;T&gt; removes the override.
        /// </summary>
        public static void SetBrightness<T>(Color color)
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            if (!dictionary_brightness.ContainsKey(typeName))
            {
                dictionary_brightness.Add(typeName, color);
            }
            else
            {
                dictionary_brightness[typeName] = color;
            }
        }
        public static void SetOptionBrightnessColor(Color color)
        {
            GData data;
            GData data2;
            // A copy of each entry goes to old_list before it is recoloured. Calling this twice
            // without SetOptionBrightnessColorOff appends a second snapshot after the first; Off
            // restores from the first n positions and skips the positions past list.Count.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    old_list.Add(null);
                    continue;
                }
                data = (GData)list[i];
                data2 = (GData)list[i];
                old_list.Add(data2);
                data.color = color;
                list[i] = data;
            }
        }

        public static void SetOptionBrightnessColor2(Color color)
        {
            GData data;
            GData data2;
            // Same snapshot-and-recolour as SetOptionBrightnessColor, for the top layer, which has
            // no null holes to preserve.
            for (int i = 0; i < list_toplayer.Count; i++)
            {
                data = list_toplayer[i];
                data2 = list_toplayer[i];
                old_list_toplayer.Add(data2);
                data.color = color;
                list_toplayer[i] = data;
            }
        }

        /// <summary>
        /// Writes the snapshots back by index, guarded by the current list sizes so a list that has
        /// since shrunk is not overrun, then empties both snapshot lists.
        /// </summary>
        public static void SetOptionBrightnessColorOff()
        {
            GData data;
            for (int i = 0; i < old_list.Count; i++)
            {
                if (old_list[i] == null) continue;
                data = (GData)old_list[i];
                if(list.Count > i)list[i] = data;
            }
            old_list.Clear();
            for (int i = 0; i < old_list_toplayer.Count; i++)
            {
                if(list_toplayer.Count > i)list_toplayer[i] = old_list_toplayer[i];
            }
            old_list_toplayer.Clear();
        }

        /// <summary>
        /// Removing the override returns T's main-layer entries to their own colours on the next
        /// Flush.
        /// </summary>
        public static void ClearBrightness<T>()
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            if (dictionary_brightness.ContainsKey(typeName))
            {
                dictionary_brightness.Remove(typeName);
            }
        }
        //色を設定
        public static Color SetTextColor(Color color)
        {
            // Returns the previous text colour so the caller can restore it; only text entries
            // added afterwards use the new one.
            Color ret = str_color;
            str_color = color;

            return ret;
        }

        public static int GetViewLimit<T>()
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            // The cached value is returned as is, so it does not reflect entries added since the
            // last SetViewLimit<T>.
            if (dictionary_viewlimit.ContainsKey(typeName))
            {
                return dictionary_viewlimit[typeName];
            }
            else
            {
                return (int)SetViewLimit<T>();
            }
        }

        public static float SetViewLimit<T>()
        {
            Type type = typeof(T);
            string typeName = type.ToString();

            // Finds the largest bottom edge (y + h, truncated) among T's main-list entries,
            // ignoring FontTex entries, and caches it. Example: bottoms 120.7 and 300 give 300; no
            // matching entries give 0.
            int limit = 0;
            if (0 < list.Count)
            {
                GData data;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null) continue;
                    data = (GData)list[i];
                    if (data.type.CompareTo(typeName) == 0 && data.name.CompareTo("FontTex") != 0 && limit < (int)(data.y + data.h))
                    {
                        limit = (int)(data.y + data.h);
                    }
                }
            }

            if (!dictionary_viewlimit.ContainsKey(typeName))
            {
                dictionary_viewlimit.Add(typeName, limit);
            }
            else
            {
                dictionary_viewlimit[typeName] = limit;
            }

            return limit;
        }


        public static int AddSpriteString(float x, float y, string str, TextAnchor anchor = TextAnchor.MiddleCenter, int size = 20)
        {
            GData gdata = new GData(string.Empty, new Rect(x, y, 0, 0));
            gdata.w = size;

            // GetDrawType treats an empty str as a texture, so an empty string is replaced by a
            // space to keep the entry drawn as text.
            if (str.CompareTo(string.Empty) == 0)
            {
                str = " ";
            }
            gdata.str = str;
            gdata.anchor = anchor;
            gdata.color = str_color;

            list.Add(gdata);

            return list.Count - 1;
        }

        public static int AddSpriteString<T>(float x, float y, string str, TextAnchor anchor = TextAnchor.MiddleCenter, int size = 20)
            where T : ISpriteData, new()
        {
            Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
            int length = enc.GetByteCount(str);

            Type type = typeof(T);
            string typeName = type.ToString();

            GData gdata = new GData(string.Empty, new Rect(x, y, 20, 20));
            // Text entries use w as the font size. Unlike the non-generic overload, an empty str
            // here makes the entry a texture entry with no name, which draws nothing because no
            // texture is found.
            gdata.w = size;
            gdata.type = typeName;
            gdata.str = str;
            gdata.anchor = anchor;
            gdata.color = str_color;

            list.Add(gdata);

            return list.Count - 1;
        }

        public static string chk_string(string str)
        {
            return str;
        }
        public static void ChangeImg(int id, string img_name)
        {
            // An id of -1, as Checkscript_name returns when nothing matched, is ignored.
            if (id >= 0)
            {
                GData data = (GData)list[id];
                data.name = img_name;
                list[id] = data;
            }
        }

        public static void ChangeScript(int id, string script)
        {
            if (id >= 0)
            {
                GData data = (GData)list[id];
                data.script_name = script;
                list[id] = data;
            }
        }

        public static void ChangeString(int id, string str)
        {
            if (id >= 0 && id < list.Count)
            {
                Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
                int length = enc.GetByteCount(str);

                GData data = (GData)list[id];
                data.str = str;
                // The size is reset to the default of 20; ChangeString_wo_size keeps the existing
                // size.
                data.w = 20;
                list[id] = data;
            }
        }

        public static void ChangeString_wo_size(int id, string str)
        {
            if (id >= 0 && id < list.Count)
            {
                Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
                int length = enc.GetByteCount(str);

                GData data = (GData)list[id];
                data.str = str;
                list[id] = data;
            }
        }

        public static void ChangeString_TopLayer(int id, string str)
        {
            if (id >= 0)
            {
                Encoding enc = Encoding.GetEncoding("UTF-16");//UTF-16
                int length = enc.GetByteCount(str);

                // The top-layer entry's size is also reset to 20.
                GData data = list_toplayer[id];
                data.str = str;
                data.w = 20;
                list_toplayer[id] = data;
            }
        }

        public static void ChangeSprite_TopLayer<T>(int no, int gno) where T : ISpriteData, new()
        {
            gtable = GetGData<T>();

            Type type = typeof(T);
            string typeName = type.ToString();

            // The old id is copied onto the replacement so removal, which finds objects by id,
            // still reaches the object built for this slot before the next FlushTop gives it a
            // fresh id.
            GData data = list_toplayer[no];
            string id = data.id;

            gtable[gno].type = typeName;
            gtable[gno].id = id;
            list_toplayer[no] = gtable[gno];
        }

        public static void ChangeSprite_TopLayerX(int no, float x)
        {
            GData data = list_toplayer[no];
            data.x = x;
            list_toplayer[no] = data;
        }

        public static void ChangeSprite_TopLayerY(int no, float y)
        {
            GData data = list_toplayer[no];
            data.y = y;
            list_toplayer[no] = data;
        }
        public static void ChangeSprite<T>(int no, int gno) where T : ISpriteData, new()
        {
            gtable = GetGData<T>();

            Type type = typeof(T);
            string typeName = type.ToString();

            // The slot takes T's table entry; Flush gives it a fresh id for this slot when it next
            // draws.
            gtable[gno].type = typeName;
            list[no] = gtable[gno];
        }

        public static void ChangeSpriteX(int no, float x)
        {
            if (no >= 0)
            {
                GData data = (GData)list[no];
                data.x = x;
                list[no] = data;
            }
        }

        public static void ChangeSpriteY(int no, float y)
        {
            GData data = (GData)list[no];
            data.y = y;
            list[no] = data;
        }

        public static void ChangeSpriteW(int no, float w)
        {
            if (no >= 0)
            {
                GData data = (GData)list[no];
                data.w = w;
                list[no] = data;
            }
        }

        public static void ChangeSpriteH(int no, float h)
        {
            if (no >= 0)
            {
                GData data = (GData)list[no];
                data.h = h;
                list[no] = data;
            }
        }

        public static void ChangeSpriteFlush(int no, bool flush)
        {
            if (no >= 0)
            {
                // A set flush flag makes Flush draw this entry with the "_sprite_shader_flush"
                // message instead of "_sprite_shader_normal".
                GData data = (GData)list[no];
                data.flush = flush;
                list[no] = data;
            }
        }

        public static void ChangeSpriteTopX(int no, float x)
        {
            if (no >= 0)
            {
                GData data = list_toplayer[no];
                data.x = x;
                list_toplayer[no] = data;
            }
        }

        public static void ChangeSpriteTopY(int no, float y)
        {
            GData data = list_toplayer[no];
            data.y = y;
            list_toplayer[no] = data;
        }

        public static void ChangeSpriteTopW(int no, float w)
        {
            if (no >= 0)
            {
                GData data =  list_toplayer[no];
                data.w = w;
                list_toplayer[no] = data;
            }
        }

        public static void ChangeSpriteTopH(int no, float h)
        {
            if (no >= 0)
            {
                GData data = list_toplayer[no];
                data.h = h;
                list_toplayer[no] = data;
            }
        }

        public static void RemoveOneSprite(int no)
        {
            if (no < list.Count && 0 <= no && list[no] != null)
            {
                GData data = (GData)list[no];
                // Text entries are removed through their "3Dtext" id; texture and FontTex entries
                // go through the N3Dsprite cache.
                if (GetDrawType(data) == 1)
                {
                    remove_one_text(data.id);
                }
                else
                {
                    string id = data.id;
                    string idname = string.Empty;
                    // "N3Dsprite" is 9 characters long, so ids of length 10 to 12 carry a slot
                    // number of 1 to 3 digits from position 9. Example: "N3Dsprite42" yields 42.
                    // Ids of other lengths destroy nothing but still free the slot below.
                    switch (id.Length)
                    {
                        case (10):
                            idname = id.Substring(9, 1);
                            break;
                        case (11):
                            idname = id.Substring(9, 2);
                            break;
                        case (12):
                            idname = id.Substring(9, 3);
                            break;
                        default:
                            break;
                    }
                    if (idname != string.Empty)
                    {
                        GameObject buf = N3Dsprite_obj[int.Parse(idname)];
                        if (buf != null)
                        {
                            Destroy(buf);
                        }
                        // Clearing the flag makes the next SetSpriteGData for this slot build a
                        // new object.
                        N3Dsprite_obj_flag[int.Parse(idname)] = false;
                    }
                }
                // The slot becomes a null hole that AddSprite_ret_number can reuse; later indices
                // do not move.
                list[no] = null;
            }
        }

        public static void RemoveSprite()
        {
            // Flushing first gives every entry a current id so the per-entry cleanup can find its
            // object.
            Flush(_grp);
            
            for (int i = 0; i < list.Count; i++)
            {
                RemoveOneSprite(i);
            }

            list.Clear();
        }

        public static void RemoveSprite<T>()
        {
            Type type = typeof(T);

            int timeout_count = 0;
            int i;
            // Removes T's entries in place. After List.Remove the next element shifts into slot i,
            // so i is decremented to avoid skipping it; the loop stops after 999 iterations.
            // Removal shifts the indices of later entries, which changes handles returned earlier.
            for (i = 0; i < 999; i++)
            {
                if (list.Count <= i)
                {
                    break;
                }

                if (list[i] != null)
                {
                    GData data = (GData)list[i];
                    if (data.type.CompareTo(type.ToString()) == 0)
                    {
                        if (GetDrawType(data) == 1)
                        {
                            remove_one_text(data.id);
                        }
                        else
                        {
                            GameObject buf = GameObject.Find(data.id);
                            if (buf != null)
                            {
                                // Destroy takes effect at the end of the frame, so the object is
                                // hidden from the hierarchy in the meantime.
                                buf.hideFlags = HideFlags.HideInHierarchy;
                                Destroy(buf);
                            }
                        }
                        list.Remove(data);
                        i--;
                    }
                }
                timeout_count++;
            }
        }

        public static void RemoveSprite_TopLayer()
        {
            GameObject buf;
            for (int i = 0; i < list_toplayer.Count; i++)
            {
                GData data = list_toplayer[i];
                if (GetDrawType(data) == 1)
                {
                    remove_one_text(data.id);
                }
                else
                {
                    buf = GameObject.Find(data.id);
                    if (buf != null)
                    {
                        Destroy(buf);
                    }
                }
            }
            list_toplayer.Clear();
            // After the top layer is emptied, the common panel object, when present, is told to
            // run "_remove_shortcut".
            if (_Cpanel != null) _Cpanel.SendMessage("_remove_shortcut");
        }

        public static void RemoveSprite_TopLayer<T>()
        {
            Type type = typeof(T);

            int timeout_count = 0;
            GameObject buf;
            int i;
            for (i = 0; i < 999; i++)
            {
                if (list_toplayer.Count <= i)
                {
                    break;
                }
                {
                    GData data = list_toplayer[i];
                    if (data.type.CompareTo(type.ToString()) == 0)
                    {
                        if (GetDrawType(data) == 1)
                        {
                            remove_one_text(data.id);
                        }
                        else
                        {
                            buf = GameObject.Find(data.id);
                            if (buf != null)
                            {
                                buf.hideFlags = HideFlags.HideInHierarchy;
                                Destroy(buf);
                            }
                        }
                        list_toplayer.Remove(data);
                        i--;
                    }
                }
                timeout_count++;
            }
        }

        public static void ForcedDestroy_Sprite_TopLayer()
        {
            // Destroys any scene objects named "T3Dsprite0" to "T3Dsprite127", whether or not
            // list_toplayer still refers to them.
            for (int i = 0; i < 128; i++)
            {
                GameObject buft3D = GameObject.Find("T3Dsprite" + i);
                if (buft3D != null)
                {
                    Destroy(buft3D);
                }
            }

        }

        public static void HideOn_Sprite_TopLayer<T>()
        {
            Type type = typeof(T);

            for (int i = 0; i < list_toplayer.Count; i++)
            {
                GData data = list_toplayer[i];
                if (data.type.CompareTo(type.ToString()) == 0)
                {
                    string idname = string.Empty;
                    // "3Dtext" is 6 characters, so ids of length 7 to 9 give a text number, for
                    // example "3Dtext130" gives 130. "T3Dsprite" ids are at least 10 characters
                    // long, so only text entries of T are hidden.
                    switch (data.id.Length)
                    {
                        case (7):
                            idname = data.id.Substring(6, 1);
                            break;
                        case (8):
                            idname = data.id.Substring(6, 2);
                            break;
                        case (9):
                            idname = data.id.Substring(6, 3);
                            break;
                        default:
                            break;
                    }
                    if (idname != string.Empty)
                    {
                        _grp.SendMessage("set_text3D_hide_flagOn", int.Parse(idname));
                    }
                }
            }
        }

        public static void HideOff_Sprite_TopLayer<T>()
        {
            Type type = typeof(T);

            for (int i = 0; i < list_toplayer.Count; i++)
            {
                GData data = list_toplayer[i];
                if (data.type.CompareTo(type.ToString()) == 0)
                {
                    // Same id parsing as HideOn_Sprite_TopLayer; the number is sent with
                    // "set_text3D_hide_flagOff".
                    string idname = string.Empty;
                    switch (data.id.Length)
                    {
                        case (7):
                            idname = data.id.Substring(6, 1);
                            break;
                        case (8):
                            idname = data.id.Substring(6, 2);
                            break;
                        case (9):
                            idname = data.id.Substring(6, 3);
                            break;
                        default:
                            break;
                    }
                    if (idname != string.Empty)
                    {
                        _grp.SendMessage("set_text3D_hide_flagOff", int.Parse(idname));
                    }
                }
            }
        }

        /// <summary>
        /// シェーダーが本当にダメだった時用
        /// </summary>
        /// <param name="spr_code"></param>
        public static void Sprite_flushshader_On(int spr_code)
        {
            // Switches the cached main-layer object in slot spr_code to the flush shader right
            // away, without waiting for a Flush.
            if ((0 <= spr_code) && (N3Dsprite_obj[spr_code] != null)) _grp.SendMessage("_sprite_shader_flush", N3Dsprite_obj[spr_code]);
        }

        //描画タイプ取得
        public static int GetDrawType(GData data)
        {
            // A "FontTex" name takes precedence over a non-empty str; otherwise any text makes the
            // entry a string, and the rest are textures. Callers compare against 1 (DRAWSTR).
            int ret = 0;
            if (data.name == "FontTex")
            {
                ret = (int)DRAWTYPE.DRAWFONTTEX;//"FontTex";
            }
            else if (data.str != string.Empty)
            {
                ret = (int)DRAWTYPE.DRAWSTR;
            }
            else
            {
                ret = (int)DRAWTYPE.DRAWTEX;
            }

            return ret;
        }

        public static bool FlushTop()
        {
            //ループの比較用 トップ
            oldsprite3d_top_count = sprite3d_top_count;
            
            // _grp is looked up again on each flush, and the text counter in DP_graphic_util is
            // cleared before any text is added.
            _grp = GameObject.Find("Script_GrpUtil");
            _grp.SendMessage("clear_text3d_count");
            for (int count = 0; count < list_toplayer.Count; count++)
            {
                GData data = list_toplayer[count];
                GData t_data = data;
                // Only textures use the clipped copy; text is drawn from the unclipped entry.
                t_data.h = GetClipedY(data);
                t_data.tex_h = GetClipedTexH(data);

                int drawType = GetDrawType(data);
                switch (drawType)
                {
                    case (int)DRAWTYPE.DRAWSTR:
                        // Top-layer text is placed at priority -1.1 with top set, so SetString
                        // uses the 128-based text range.
                        int id = SetString(data, -1.1f, true);
                        data.id = "3Dtext" + id;
                        list_toplayer[count] = data;
                        break;
                    case (int)DRAWTYPE.DRAWTEX:
                        // Objects are named by list position, so after a removal shifts the list a
                        // slot reuses the object that already carries its name.
                        data.id = "T3Dsprite" + count;
                        list_toplayer[count] = data;

                        SpriteStruct sprite;
                        sprite = new SpriteStruct();
                        sprite = SetSpriteGData(sprite, t_data, "T3Dsprite", count, false);
                        sprite.color = data.color;
                        break;
                }
            }
            return true;
        }
        public static bool Flush(GameObject _grp)
        {
            strcount = 0;

            // The argument is replaced by a fresh lookup of Script_GrpUtil.
            _grp = GameObject.Find("Script_GrpUtil");
            _grp.SendMessage("clear_text3d_count");
            for (int count = 0; count < list.Count; count++)
            {
                if (list[count] == null)
                {
                    continue;
                }

                GData data = (GData)list[count];
                GData t_data = data;
                SpriteStruct sprite = new SpriteStruct ();
                
                
                int drawType = GetDrawType(data);

                sprite.color = t_data.color;
                
                // A brightness override for the entry's type replaces its own colour for this draw
                // only; the stored entry keeps its colour.
                if(dictionary_brightness.ContainsKey(t_data.type))
                {
                    t_data.color = dictionary_brightness[t_data.type];
                }
                else
                {
                    sprite.color = t_data.color;
                }

                // When the texture height equals the drawn height, both are clipped together so
                // the image is cropped rather than squashed. Example with clip 800: y=750,
                // h=tex_h=100 both become 50.
                if(t_data.tex_h == t_data.h)
                {
                    t_data.tex_h = GetClipedY(data);
                }
                
                t_data.h = GetClipedY(data);

                switch (drawType)
                {
                    case (int)DRAWTYPE.DRAWSTR:
                        // Text takes the negated depth of the same slot, -(0.2 + count * 0.00001).
                        int Id = SetString(t_data, -(0.2f + count * SPRITE_DEPTH_STEP));

						data.id = "3Dtext" + Id;

                        N3Dsprite_id[count] = Id;

                        list[count] = data;
                        strcount ++;
                        break;
                    case (int)DRAWTYPE.DRAWTEX:
                        t_data.y += GetOffset(t_data.type);
                        
                        //シェーダーが本当にダメだった時用
                        if ((count == touch_index) || (t_data.flush == true))
                        {
                            sprite = SetSpriteGData(sprite, t_data, "N3Dsprite", count, true);
                            touch_index = -1;
                        }
                        else
                        {
                            sprite = SetSpriteGData(sprite, t_data, "N3Dsprite", count, false);
                        }
                        // This id format is what RemoveOneSprite parses to reach the cached
                        // object.
                        data.id = "N3Dsprite" + count;
                        N3Dsprite_id[count] = count;
                        list[count] = data;
                        break;
                }
            }
            return true;
        }

        public static int SetString(GData workdata, float priority = -0.3f, bool top = false)
        {
            _grp = GameObject.Find("Script_GrpUtil");
            
            // Layout sent to DP_graphic_util: [x, y, -1, priority, existing text number or -1].
            float[] backdata = new float[5];
            if (!top)
            {
                // Top-layer text skips the per-type offset, matching FlushTop.
                workdata.y += GetOffset(workdata.type);
            }

            backdata[0] = workdata.x;
            backdata[1] = workdata.y;
            backdata[2] = -1;
            backdata[3] = priority;
            backdata[4] = -1;

				if(workdata.id.CompareTo(string.Empty) != 0)
				{
                    // An existing "3Dtext" id is passed back so its text slot is reused. Top-layer
                    // numbers start at 128 and are sent relative to it: "3Dtext130" becomes 2.
                    if (0 <= workdata.id.IndexOf("3Dtext"))
                    {
                        string num = workdata.id.Substring("3Dtext".Length);
                        backdata[4] = int.Parse(num);
                        // 上のレイヤーの文字は128番から
                        if (top) backdata[4] -= 128;
                    }
				}

			// w is sent as the font size and then reset to 20, so the next call starts from the
			// default.
			_grp.SendMessage("set_text3D_size", (int)(workdata.w));
			
			int Id;

            if (top)
            {
                Id = _grp.GetComponent<DP_graphic_util>()._addtext3DXY_addcount128( backdata );
            }
            else
            {
                Id = _grp.GetComponent<DP_graphic_util>()._addtext3DXY(backdata);
            }
			
			_grp.SendMessage("set_text3D_size", 20);
			
			_grp.GetComponent<DP_graphic_util>().set_string(workdata.str);
			
			_grp.GetComponent<DP_graphic_util>().set_text3D_string(Id);
			_grp.GetComponent<DP_graphic_util>().set_text3D_anchor(Id, workdata.anchor);
			
			//ダイアログのみ特別にレイヤー設定
			if (workdata.type.CompareTo("GraphicsUTIL.SD_Dialog") == 0 ||
					workdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Sensyu") == 0 ||
                    workdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Sensyu_List") == 0 ||
					workdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Tutorial") == 0)
			{
				_grp.GetComponent<DP_graphic_util>().set_text3D_dialoglayer(Id);
			}
			
			//色設定
			float[] text3d_rgb = new float[5];
			text3d_rgb[0] = Id;
			// RGB is doubled and alpha is not. Example: white str_color is sent as (2, 2, 2, 1).
			text3d_rgb[1] = workdata.color.r * 2;
			text3d_rgb[2] = workdata.color.g * 2;
			text3d_rgb[3] = workdata.color.b * 2;
			text3d_rgb[4] = workdata.color.a;
			_grp.GetComponent<DP_graphic_util>()._set_text3D_color(text3d_rgb);

            return Id;
        }

        public static void RemoveString()
        {
            int[] work = new int[2];
            // The main-layer text range starts at 0 and ends at 128; the top-layer range in
            // RemoveString_TopLayer starts at 128, matching the offset in SetString.
            work[0] = 0;
            work[1] = 128;
            _grp.SendMessage("_RemoveAllText3D_range", work);
        }
        
        public static void RemoveString_TopLayer()
        {
            int[] work = new int[2];
            work[0] = 128;
            work[1] = -1;
            _grp.SendMessage("_RemoveAllText3D_range", work);
        }

        public static void remove_one_text(string id)
        {
            string idname = string.Empty;
            // Same "3Dtext" + 1 to 3 digits parsing as HideOn_Sprite_TopLayer; ids of other
            // lengths are ignored.
            switch (id.Length)
            {
                case (7):
                    idname = id.Substring(6, 1);
                    break;
                case (8):
                    idname = id.Substring(6, 2);
                    break;
                case (9):
                    idname = id.Substring(6, 3);
                    break;
                default:
                    break;
            }
            if (idname != string.Empty) _grp.SendMessage("_RemoveText3D", int.Parse(idname));

        }

        public static void SetStrPos<T>()
        {
            
        }

        //テクスチャのゲット
        public static Texture GetTexture(string name)
        {
            // Returns null for an unknown name, which makes SetSpriteGData skip drawing that
            // entry.
            Texture tex = null;
            if (texture_list.ContainsKey(name))
            {
                tex = texture_list[name];
            }
            return tex;
        }

        private static SpriteStruct SetSpriteGData(SpriteStruct sprite, GData gdata, string name, int index, bool flush_flag)
        {
            Texture tex = null;
            GameObject obj;
            Renderer rend;
            Vector2 work1 = new Vector2(0, 0);
            Vector2 work2 = new Vector2(0, 0);

            sprite.texture_name = gdata.name;
            //テクスチャ
            tex = GetTexture(gdata.name);

            // Nothing is created or updated when the texture is missing; an existing object for
            // the slot keeps its previous look.
            if (tex != null)
            {
                //描画座標
                sprite.Screen_pos.x = gdata.x * draw_scale;
                sprite.Screen_pos.y = gdata.y * draw_scale;
                sprite.Screen_pos.y -= (Gree_banner_height * draw_scale);
                sprite.Screen_pos.width = gdata.w * draw_scale;
                sprite.Screen_pos.height = gdata.h * draw_scale;

                //テクスチャ座標
                sprite.Texture_pos.x = gdata.tex_x / tex.width;
                sprite.Texture_pos.y = -(gdata.tex_y + gdata.tex_h) / tex.height;
                sprite.Texture_pos.width = gdata.tex_w / tex.width;
                sprite.Texture_pos.height = gdata.tex_h / tex.height;

                //unity位置計算
                sprite.Screen_vect.x = screen_offset_X + (gdata.x * screen_dotpitch) + ((gdata.w / 2) * screen_dotpitch);
				sprite.Screen_vect.y = screen_offset_Y + ((gdata.y - Gree_banner_height) * screen_dotpitch) + ((gdata.h / 2) * screen_dotpitch);

                // Top-layer quads sit at z 1 + index * 0.001, so every top-layer quad (z of 1 or
                // more) is deeper than any main-layer one, whose z stays between 0.2 and about
                // 0.205 for 512 slots.
                if (name.CompareTo("T3Dsprite") == 0)
                {
                    sprite.Screen_vect.z = 1f + (index * 0.001f);
                }
                else
                {
                    sprite.Screen_vect.z = 0.2f + (index * SPRITE_DEPTH_STEP);
                }

                //プレーンサイズ
                sprite.Screen_scale.x = gdata.w * screen_dotpitch * 100;
                sprite.Screen_scale.y = gdata.h * screen_dotpitch * 100;
                sprite.Screen_scale.z = 1;

                //スプライト書き込み
                if (name.CompareTo("N3Dsprite") == 0)
                {
                    //呼び出し
                    if (N3Dsprite_obj_flag[index])
                    {
                        obj = N3Dsprite_obj[index];
                    }
                    else
                    {
                        obj = null;
                    }
                }
                else
                {
                    //呼び出し
                    obj = GameObject.Find(name + index);
                }

                //チェック
                if (obj == null)
                {
                    //3Dスプライト描画生成
                    obj = (GameObject)UnityEngine.Object.Instantiate(Sprite_prefab);
					// The layer is set only when the quad is created, so an existing object keeps
					// its layer.
					if(gdata.type.CompareTo("GraphicsUTIL.SD_Dialog") == 0 ||
						gdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Sensyu") == 0 ||
                        gdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Sensyu_List") == 0 ||
						gdata.type.CompareTo("GraphicsUTIL.SD_Dialog_Tutorial")==0 ||
						gdata.type.CompareTo("GraphicsUTIL.SD_Action_Help")==0)
					{
						obj.layer = 13;
					}
                    obj.transform.name = name + index;
                }

                //シェーダーを切り替えるか
                if (flush_flag == true)
                {
                    _grp.SendMessage("_sprite_shader_flush", obj);
                }
                else
                {
                    _grp.SendMessage("_sprite_shader_normal", obj);
                }

                //テクスチャ書き込み
                rend = obj.transform.renderer;
                rend.material.mainTexture = tex;

				// All four channels are doubled, so the default sprite_color (0.5, 0.5, 0.5, 0.5)
				// becomes (1, 1, 1, 1) on the material.
				gdata.color.r *= 2;
				gdata.color.g *= 2;
				gdata.color.b *= 2;
				gdata.color.a *= 2;
				
				rend.material.color = gdata.color;

                work1.x = sprite.Texture_pos.x;
                work1.y = sprite.Texture_pos.y;
                work2.x = sprite.Texture_pos.width;
                work2.y = sprite.Texture_pos.height;
                //オブジェクトのシェイプ
                rend.material.SetTextureOffset("_MainTex", work1);
                rend.material.SetTextureScale("_MainTex", work2);

                //描画位置
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.Translate(sprite.Screen_vect);
                //プレーンサイズ
                obj.transform.localScale = sprite.Screen_scale;

                if (name.CompareTo("N3Dsprite") == 0)
                {
                    // Caching the object lets the next Flush reuse it without a scene search.
                    N3Dsprite_obj[index] = obj;
                    N3Dsprite_obj_flag[index] = true;
                }
            }
            else
            {
                sprite.texture_name = string.Empty;
            }
            return sprite;
        }

        public static Texture Get_texture( string name  )
        {
			if( texture_list.ContainsKey( name ) ){
				return texture_list[name];
			}
            return null;
        }
        //テクスチャ存チェック
        public static bool Check_texture(string name)
        {
			if (texture_list.ContainsKey(name))
			{
				return true;
			}
			return false;
		}

        //デバックログ
        public static void DebugLog( string text )
        {
			Debug.Log(text);
		}
		
        public static void DebugLog( int text)
        {
            Debug.Log(string.Empty + text);
        }
		
        public static void DebugLog( float text )
        {
			Debug.Log (string.Empty+text);
        }
        #region x y sizes
        //パネルから見た現在座標を元画像サイズ座標に変換する
        public static float Panelpos_to_Canbaspos(float panelpos)
        {
            // Divides by draw_scale. Example: with draw_scale 1.5, a panel position of 720 becomes
            // 480.
            return panelpos / draw_scale;
        }
        //元画像サイズ座標の座標をパネルから見た現在座標に変換する
        public static float Canbaspos_to_Panelpos(float Canbaspos)
        {
            // Multiplies by draw_scale. Example: with draw_scale 1.5, a canvas position of 480
            // becomes 720.
            return Canbaspos * draw_scale;
        }
        //元画像サイズのY座標の最大値を取得する
        public static float get_CanbassizeY()
        {
            // Example: with a screen height of 1200 and draw_scale 1.5, the result is 800.
            return Screen.height / draw_scale;
        }
        #endregion


  


        /// <summary>
        /// Classification returned by GetDrawType; the removal methods compare against its integer
        /// value 1 (DRAWSTR).
        /// </summary>
        private enum DRAWTYPE
        {
            DRAWTEX = 0,		            //テクスチャ描画
            DRAWSTR = 1,		            //文字描画
            DRAWFONTTEX = 2,                //FontTex描画
        }

        /// <summary>
        /// Slot that Flush draws once with the flush shader; -1 means none.
        /// </summary>
        private static int touch_index = -1;
        //--------------------------------------------------------------------------------------

        //スプライト(3Dテクスチャ)格納変数
        private const int SPRITE3D_NUM_MAX = 512;

        /// <summary>
        /// The z gap between adjacent main-layer slots, used for sprites, text priorities and
        /// _depth.
        /// </summary>
        private const float SPRITE_DEPTH_STEP = 0.00001f;

        //スプライト(2Dテクスチャ)格納変数
        private const int SPRITE_NUM_MAX = 256;//256

        //テクスチャ格納変数
        private const int TEXTURE_NUM_MAX = 31;

        public const int CANVAS_SIZE_X = 480;
        public const int CANVAS_SIZE_Y = 800;

        private static int sprite3d_top_count = 0;
        private static int oldsprite3d_top_count = 0;
        private static int sprite3d_count = 0;
        private static int oldsprite3d_count = 0;

        //--------------------------------------------------------------------------------------

        public static float _depth = 0.2f; 

        /// <summary>
        /// Canvas-to-world mapping read from DP_graphic_util in Initialize: world = offset + canvas
        /// units * screen_dotpitch.
        /// </summary>
        private static float screen_offset_X;
        private static float screen_offset_Y;
        private static float screen_dotpitch;
    
        /// <summary>
        /// Template cloned for each new sprite quad.
        /// </summary>
        public static GameObject Sprite_prefab;

        /// <summary>
        /// Per-draw result of SetSpriteGData. texture_name is cleared when the texture was not
        /// found.
        /// </summary>
        public struct SpriteStruct
        {
            public string texture_name;//ネームスペースはこれで取る

            //画像座標情報
            public Rect Screen_pos;
            public Rect Texture_pos;
            public Color color;

            //3Dグラフの描画座標
            public Vector3 Screen_vect;
            public Vector3 Screen_scale;
        }

        /// <summary>
        /// Invoked by LoadTexWeb only after a successful download has been cached.
        /// </summary>
        public delegate void CallBack();
    }
}
