/*
 * Runs ServerData and MyData coroutines against replies written into the test's server folder, or
 * sent by an HTTP listener on this machine, and checks what they print, parse or keep. The
 * constructor plays three frames so the game's own start runs first, here with no start reply
 * served.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GameData;
using LitJson;
using Xunit;

// Job 10: the server data calls, each against replies that the test serves.
public class ServerDataTests : GameTest
{
	public ServerDataTests()
	{
		Example.Play(3);
	}

	[Fact]
	public void UpdateServerDataThenParseReadsServerDataAsANumber()
	{
		Serve("m_index.php/server_data/start_counter", "{\"SERVER_DATA\":12}");

		// The reply from start_counter goes to parse, which prints SERVER_DATA as test_num.
		Run(ServerData.Instance.UpdateServerData(ServerData.Instance.parse));

		Assert.Contains("test_num:12", output.ToString());
	}

	[Fact]
	public void GetMessageTextThenMessageParseReadsTheFirstMessage()
	{
		Serve("m_index.php/server_data/get_message_text", "{\"MESSAGE_DATA\":[\"hello\",\"world\"]}");

		// message_parse prints the first entry of MESSAGE_DATA.
		Run(ServerData.Instance.GetMessageText(ServerData.Instance.message_parse, 3));

		Assert.Contains("message:hello", output.ToString());
	}

	[Fact]
	public void LoadDataAsksItsClassAndMethodAndCallsBackEvenWhenTheReplyIsNotJson()
	{
		MyData data = new MyData("user", "get_profile");
		int calls = 0;
		Serve("m_index.php/user/get_profile", "{\"NAME\":\"neko\"}");

		Run(data.LoadData(() => calls++));
		Assert.Equal(1, calls);
		Assert.Equal("neko", (string)data.jsondata["NAME"]);

		Serve("m_index.php/user/get_profile", "<html>busy</html>");
		// A reply that is not JSON still calls back once, but leaves jsondata unparsed, so any key
		// throws.
		Run(data.LoadData(() => calls++));
		Assert.Equal(2, calls);
		Assert.Throws<KeyNotFoundException>(() => data.jsondata["NAME"]);
	}

	[Fact]
	public async Task GreeCallBackKeepsASuccessAndItsRndForTheNextRequest()
	{
		MyData data = new MyData("user", "get_profile");
		int calls = 0;
		// Here the callback is only stored; GreeCallBack calls it only when STATUS reads sccess,
		// as in REPLY.
		data.LoadData_Gree(null, () => calls++);

		data.GreeCallBack(JsonMapper.ToObject("{\"STATUS\":\"error\",\"RND\":\"1\"}"));
		Assert.Equal(0, calls);
		data.GreeCallBack(JsonMapper.ToObject("{\"STATUS\":\"sccess\",\"RND\":\"99\",\"NAME\":\"neko\"}"));
		Assert.Equal(1, calls);
		Assert.Equal("neko", (string)data.jsondata["NAME"]);

		// The next request posts that RND: a server on this machine reads the form.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		// Binding port 0 and stopping yields a free port number, since HttpListener cannot pick
		// one itself.
		free.Start();
		string host = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add(host + "/");
		http.Start();
		// The listener answers one request on another thread and returns its form body.
		Task<string> posted = Task.Run(() =>
		{
			HttpListenerContext request = http.GetContext();
			string form = new StreamReader(request.Request.InputStream).ReadToEnd();
			request.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"SERVER_DATA\":1}"));
			request.Response.Close();
			return form;
		});
		// Pointing WWW_HOST at the listener sends the next request there instead of to the file
		// server.
		Environment.SetEnvironmentVariable("WWW_HOST", host);

		Run(ServerData.Instance.UpdateServerData(ServerData.Instance.parse));

		// The RND kept from the last successful GreeCallBack is posted by a different object's
		// request, so it is shared between them.
		Assert.Equal("RND=99", await posted);
		Assert.Contains("test_num:1", output.ToString());
		http.Stop();
	}
}
