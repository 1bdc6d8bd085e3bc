/*
 * gdata returns one shared array: the 480 x 75 banner at 0, 0.
 */
using UnityEngine;
namespace GraphicsUTIL {
	// タイトルのスプライトテーブル
	public class SD_Top : ISpriteData {
		private GData[] _gdata = new GData[] {
			new GData("Top/banner", new Rect(0, 0, 480, 75)),	// バナー
		};

		public GData[] gdata { get { return _gdata; } }
	}
}
