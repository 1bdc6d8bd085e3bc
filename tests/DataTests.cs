/*
 * Checks two MyData helpers without a scene: UnzipString against text gzipped and Base64-encoded
 * here, and GetDate with _GetDateString on the server's date text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using GameData;
using Xunit;

// Job 11: the data helpers.
public class DataTests
{
	[Fact]
	public void UnzipStringGivesBackTheGzippedText()
	{
		byte[] text = Encoding.ASCII.GetBytes("0,2,3,1,8,5,4,7,6");
		MemoryStream zipped = new MemoryStream();
		// Disposing the GZipStream writes out the last compressed block, and the leaveOpen
		// argument (true) keeps zipped readable afterwards.
		using (GZipStream gz = new GZipStream(zipped, CompressionLevel.Optimal, true)) gz.Write(text, 0, text.Length);

		// UnzipString takes the Base64 text and the unzipped length as a decimal string, here "17"
		// (nine digits and eight commas).
		Assert.Equal("0,2,3,1,8,5,4,7,6", MyData.UnzipString(Convert.ToBase64String(zipped.ToArray()), "" + text.Length));
	}

	[Fact]
	public void DatesGoThroughTheServerFormatAndTheShortOne()
	{
		MyData data = new MyData("server_data", "start_counter");

		DateTime date = data.GetDate("2026-12-10 08:05:09");

		Assert.Equal(new DateTime(2026, 12, 10, 8, 5, 9), date);
		Assert.Equal("12/10 08:05", data._GetDateString(date));
		// A date written with slashes is not the server's format, so GetDate throws.
		Assert.Throws<FormatException>(() => data.GetDate("2026/12/10 08:05"));
	}
}
