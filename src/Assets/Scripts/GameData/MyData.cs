/*
 * Sends form-encoded POST requests to server endpoints named by a class and method pair, and turns
 * the JSON replies into JsonData for callers. A request coroutine raises the shared ConnectCount,
 * posts through CreateWWW and waits. Parse then fills jsondata and runs the stored callback.
 * GreeCallBack is the other entry point: it takes an already parsed reply and checks its STATUS
 * before running that callback. The static rnd token saved from a successful reply is sent back
 * with every later _UpdateData request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using CybeDex;

namespace GameData
{
  public class DateData
  {
    public DateData()
    {
    }

    /// <summary>
    /// ParseExact with a null provider uses the current culture and throws FormatException unless
    /// the text matches the 24-hour pattern with seconds exactly.
    /// </summary>
    public DateTime GetDate(string param)
    {

      return System.DateTime.ParseExact(param, "yyyy-MM-dd HH:mm:ss", null);
    }

  }

  public class MyData : DateData
  {
    /// <summary>
    /// Counts requests in flight across all instances; every path that lowers it clamps it back to
    /// zero, so it never stays negative.
    /// </summary>
    public static int ConnectCount {
      get;
      set;
    }

    public delegate void CallBack();
    /// <summary>
    /// Only one callback is kept per instance, so starting a second request before the first
    /// finishes replaces the callback the first would have run.
    /// </summary>
    private CallBack callback;

    public ArrayList parse_data = new ArrayList();

    public JsonData jsondata = new JsonData();	// JSON型で格納
    
    public virtual string php_classname ()
    {
      return _php_classname;
    }

    public virtual string php_methodname ()
    {
      return _php_methodname;
    }

    string _php_classname = string.Empty;
    string _php_methodname = string.Empty;

    /// <summary>
    /// Endpoint URLs are formed as this prefix plus class name, a slash and method name.
    /// </summary>
    readonly string URL = Config.BASE_URL + "m_index.php/";

    public void SetJson(JsonData jdata)
    {
      jsondata = jdata;
    }

    public static MyData Instance {
      get {
        return getInstance ();
      }
    }

    static MyData instance = null;
    
    /// <summary>
    /// Lazily builds a shared instance with empty endpoint names; it is separate from any subclass
    /// singleton.
    /// </summary>
    public static MyData getInstance()
    {

      if (instance == null) {
        instance = new MyData(string.Empty, string.Empty);
      }

      return instance;
    }

    public MyData(string classstr,string methodstr)
    {
      _php_classname = classstr;
      _php_methodname = methodstr;
      
    }

    /// <summary>
    /// Decodes base64 text, gunzips it and returns the bytes read as ASCII. size must be the
    /// decompressed length as decimal text, so "12" yields a 12-character string. A non-numeric
    /// size throws from int.Parse, and the finally block still disposes the streams.
    /// </summary>
    public static string UnzipString(string compbytes,string size)
    {
      string uncompstr;
      MemoryStream ms = null;
      GZipInputStream gs = null;

      try{

	byte[] Compressed_Buffer = System.Convert.FromBase64String(compbytes);
	// The copy leaves eight extra zero bytes after the compressed data.
	byte[] target = new byte[Compressed_Buffer.Length + 8];

	for(int i=0; i<Compressed_Buffer.Length;i++){
	  target[i] = Compressed_Buffer[i];
	}

	ms = new MemoryStream(target);

	//ここがメインだだろ・・・
	using (BinaryReader br = new BinaryReader(ms, System.Text.Encoding.ASCII))
	{

	  gs= new GZipInputStream(ms);

	  int data_size = int.Parse(size);
	  byte[] decomp_buffer = new byte[data_size];


	  gs.Read(decomp_buffer,0,decomp_buffer.Length);

          gs.Close();
	   ms.Close();

	  uncompstr = System.Text.Encoding.ASCII.GetString(decomp_buffer);
	  

          br.Close ();
	}
        }
      finally{
        if(gs!=null){
          gs.Dispose ();
        }
        if(ms!=null){
          ms.Dispose ();
        }
      }

      return uncompstr;
    }


    //--------------------------------------------------------------------
    public static bool bRequestSync = false;
    public bool ConnectWeb(CallBack callback,string cstr,string mstr,Hashtable param,bool bRetry = false)
    {
      bool res = false;

      GameObject obj = GameObject.Find ("Script_gree");
      Hashtable opt = null;
      string errorMsg = string.Empty;
      
      if (param == null) {
        param = new Hashtable ();
      }

      GameObject obj_main = GameObject.Find("Script_main");

      this.callback = callback;
      // A retry does not raise ConnectCount again, so one logical request still maps to the single
      // decrement in GreeCallBack.
      if (!bRetry) {
        ConnectCount++;
      }
      this.callback = callback;
      
      string method = "POST";
      
      Dictionary<string,string> dic = new Dictionary<string,string>();
      
      foreach(string key in param.Keys){
        Debug.Log("key:" + key);
        dic.Add(key,param[key].ToString());
      }

      res = true;

      return res;
    }

    public static void ClearConnect()
    {
      ConnectCount = 0;
    }

    public IEnumerator LoadData(CallBack callback = null,Hashtable param = null)
    {
      return _LoadData (callback, param);
    }

    public bool LoadData_Gree( Hashtable param = null,CallBack callback = null)
    {
      return ConnectWeb (callback, php_classname (), php_methodname (), param, false);
    }

    /// <summary>
    /// Lowers ConnectCount for a finished request; on a null reply nothing else happens and the
    /// stored callback is not run.
    /// </summary>
    public void GreeCallBack(JsonData response_json)
    {
      ConnectCount--;
      Debug.Log("connect end" + ConnectCount);
      if (ConnectCount < 0) {
        ConnectCount = 0;
      }

      if(response_json!=null){

        jsondata = response_json;
	
        // Only a STATUS accepted by CheckStatus saves the RND token and runs the callback; STATUS
        // must be a JSON string or the cast throws.
        if(CheckStatus((string)jsondata ["STATUS"])){
          SetRND(jsondata["RND"].ToString());
          
	  if(callback!=null){
	    callback();

	  }

        }
        else{
          // A timeout zeroes ConnectCount so no other request keeps the count raised, then asks
          // the main object to show the error dialog.
          if(((string)jsondata ["STATUS"]).CompareTo("timeout") == 0){

            GameObject obj_main = GameObject.Find("Script_main");
            ConnectCount = 0;
            obj_main.SendMessage("SetErrorDialogFlagOn");

          }
          else if(((string)jsondata ["STATUS"]).CompareTo("ignore") == 0){

            // An ignore status sends the main object to its ignore page and sets shortcut key code
            // 9 on both the panel and the main object.
            GameObject obj_main = GameObject.Find("Script_main");
            GameObject obj_panel = GameObject.Find("Script_commonpanel");
            obj_main.SendMessage("goIgnorePage");
            obj_panel.SendMessage("_put_shortcut", 9);
            obj_main.SendMessage("SetShortCutKeyCode", 9);

          }
	  
        }
      }
    }

    /// <summary>
    /// Every value is turned into a string by concatenation, so a null value becomes an empty
    /// field; passing a form makes WWW send a POST.
    /// </summary>
    private WWW CreateWWW( string uri ="",Hashtable param = null )
    {
      WWW www;
      WWWForm form = null;

      form = new WWWForm();
      
      Hashtable hash = new Hashtable();

      if (param!=null) {
        foreach(string key in param.Keys){
          hash[key] = param[key];
        }
      }

      foreach(string key in hash.Keys){
        form.AddField(key,""+hash[key]);

      }

      www = new WWW( uri, form );
      


      return www;

    }

    public IEnumerator _EmptyWait()
    {
      yield return new WaitForSeconds(1);
    }
    
    /// <summary>
    /// Unlike _UpdateData, this always sends RND as NONE and lowers ConnectCount before Parse, so
    /// the callback sees the count already reduced.
    /// </summary>
    public IEnumerator _LoadData(CallBack callback = null,Hashtable param = null)
    {

      ConnectCount++;
      if (param ==null) {
        param = new Hashtable ();
      }
      param ["RND"] = "NONE";
      WWW www = CreateWWW( URL+php_classname()+"/"+php_methodname()+"" , param);
      this.callback = callback; //コールバック処理
      yield return www;
      ConnectCount--;
      if (ConnectCount < 0) {
        ConnectCount = 0;
      }
      Parse(www.text);
    }

    public bool UpdateData_Gree(Hashtable param,string cstr="",string mstr="",CallBack callback = null)
    {
      return  ConnectWeb (callback,cstr,mstr, param,false);
    }



    /// <summary>
    /// Sends the token saved by the last successful GreeCallBack, or the initial "RND" before any.
    /// It lowers ConnectCount only after Parse has run the callback.
    /// </summary>
    public IEnumerator _UpdateData(CallBack callback,string cstr,string mstr,Hashtable param)
    {
      ConnectCount++;

      if (param == null) {
        param = new Hashtable ();
      }

      if (rnd.Length == 0) {
        rnd = string.Empty;
      }

      param["RND"] = (rnd);
      WWW www = CreateWWW( URL+cstr+"/"+mstr , param);

      this.callback = callback; //コールバック処理
      yield return www;
      Parse(www.text);
      ConnectCount--;
      if (ConnectCount < 0) {
        ConnectCount = 0;
      }
    }
	

    /// <summary>
    /// A reply that is not valid JSON leaves jsondata as a fresh empty JsonData and the callback
    /// still runs, so callbacks must cope with missing keys.
    /// </summary>
    public void Parse(string text)
    {
      jsondata = new JsonData();
      Debug.Log ("before " + text.Length);

      Debug.Log (text);

      try {
        jsondata = JsonMapper.ToObject (text);
	Debug.Log (text);
        Debug.Log ("after:" + text.Length);
	jsondata = JsonMapper.ToObject (text);
      } catch {

      }

      if (callback != null) { //コールバック処理
        callback ();
      }

    }

    /// <summary>
    /// Formats as month/day then 24-hour time, without year or seconds; subclasses may override the
    /// format.
    /// </summary>
    public virtual string _GetDateString(DateTime dt)
    {
      return dt.ToString ("MM/dd HH:mm");
    }



    //=================================================================================
    private bool CheckStatus(string str)
    {
      // True only for a status equal to the literal below under culture-sensitive CompareTo; a
      // null str throws.
      bool key = false;
      if(str.CompareTo("sccess")==0){
        key = true;
      }
      return key;
    }

    //--------------------------------------------------------------------
    private static string rnd = "RND";

    /// <summary>
    /// rnd is static, so a token from any instance's reply is sent by every instance's next
    /// _UpdateData.
    /// </summary>
    private static void SetRND(string str)
    {
      rnd = str;
    }

    //--------------------------------------------------------------------
    private string ParseStatusChunk(string str)
    {
      // Takes the text between the leading [" and the quote before the first comma: for ["ok",...
      // the comma is at 5, so Substring(2, 2) gives ok. Text without a comma throws.
      string rnd = str.Substring(2,str.IndexOf(",")-3);//ヘッダーを除いて 
      return rnd;
		
	
      
    }

    //--------------------------------------------------------------------
    private string ParseDataChunk(string str)
    {
      string res;//ヘッダーの部分をカットして返す
      // For ["ok",[1,2]] the marker is at 5, the substring from 6 is [1,2]], and dropping the last
      // character leaves [1,2]. Without the marker, the whole text minus its last character is
      // returned.
      int head_index = str.IndexOf(",[");
      res = str.Substring(head_index + 1);
      res = res.Substring(0,res.Length -1);//末尾の一文字も削除
      return res;
    }

    //--------------------------------------------------------------------
    protected void ParseData(JsonData str)
    {
      parse_data.Clear(); // データのみ削除

      // Starts at 1 to skip the leading element, so a reply of zero or one element leaves
      // parse_data empty.
      for (int i = 1; i < str.Count; i++) {
        parse_data.Add(str[i]);
      }

    }
  }

}
