/*
 * Singleton request wrapper for the server_data endpoints. Each request method returns a coroutine
 * from the inherited _UpdateData. The caller must run it to completion before calling the matching
 * parse method, which reads the jsondata the reply filled in. The singleton lives in its own
 * field, separate from the base class instance. The parsed message and banner arrays are static,
 * so every reader sees the values from the latest connect_parse.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;

namespace GameData
{
public class ServerData: GameData.MyData {

  public static ServerData instanse;
  public static string[] message_data;
  public static string[] banner_img;
  public static string[] banner_url;



#region コンストラクタ
  public ServerData( string classstr,string methodstr ): base(classstr,methodstr)
    {
    }
#endregion

#region 生成メソッド
  // クラス名置き場
  static string _php_classname = "server_data";
  static string _php_methodname = "start_counter";

  /// <summary>
  /// Hides the base Instance, so MyData.Instance and ServerData.Instance return different objects.
  /// </summary>
  public static new ServerData Instance {
    get {
      return getInstanse ();
    }
  }
  public static ServerData getInstanse()
  {
    if (instanse == null) {
      instanse = new ServerData(_php_classname,_php_methodname);
    }

    return instanse;
  }
#endregion

//SERVER_DATA
  public IEnumerator UpdateServerData(CallBack callback)
  {
    return _UpdateData (callback, "server_data", "start_counter",null);
  }

  public void parse()
  {
    int test_num = 0;
      
    try{
      // A missing or non-integer SERVER_DATA leaves test_num at 0; the value is only logged.
      test_num = int.Parse(jsondata["SERVER_DATA"].ToString());
    }catch{

    }

    Debug.Log ("test_num:"+test_num);
  }
//MESSAGE_DATA
  public IEnumerator GetMessageText(CallBack callback,int id)
  {
    Hashtable hash = new Hashtable ();
    hash ["MESSAGE_DATA_ID"] = id;
    return _UpdateData (callback, "server_data", "get_message_text",hash);
  }

  public void message_parse()
  {
    // Has no try block, so a missing or malformed MESSAGE_DATA throws to the caller.
    string[] mess_data = LitJson.JsonMapper.ToObject<string[]> (jsondata ["MESSAGE_DATA"].ToString ());
    Debug.Log ("message:" + mess_data[0]);
  }
//START SERVER_CONNECT
  public IEnumerator StartServerConnect(CallBack callback,int id)
  {
    Hashtable hash = new Hashtable ();
    hash ["MESSAGE_DATA_ID"] = id;
    return _UpdateData (callback, "server_data", "start_server_connect",hash);
  }

  public void connect_parse()
  {
    int test_num = 0;
    Debug.Log ("connect_parse()");
    try{
      test_num = int.Parse(jsondata["SERVER_DATA"].ToString());
    }catch{

    }

    // Each field is parsed in its own try, so a field that fails to parse keeps its array's
    // previous value, null before any success, without blocking the others.
    try{
      message_data = LitJson.JsonMapper.ToObject<string[]> (jsondata ["MESSAGE_DATA"].ToString ());
      Debug.Log ("message1:" + message_data[0]);
      Debug.Log ("message2:" + message_data[1]);
    }catch{

    }

    try{
      banner_img = LitJson.JsonMapper.ToObject<string[]> (jsondata ["BANNER_IMG"].ToString ());
      Debug.Log ("banner_img:" + banner_img[0]);
    }catch{

    }

    try{
      banner_url = LitJson.JsonMapper.ToObject<string[]> (jsondata ["BANNER_URL"].ToString ());
      Debug.Log ("banner_url:" + banner_url[0]);
    }catch{
      
    }
  }
}

}
