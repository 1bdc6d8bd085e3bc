/*
 * Holds one sprite's drawing data, which is its screen area (x, y, w, h) and its texture area
 * (tex_*); the constructors fill both from one Rect.
 */
using UnityEngine;

// スプライト1枚分の描画データ (GraphicsUTIL.ISpriteData と GraphicsM.ISpriteData が返す)
public struct GData {
	public string name;
	public string type;
	public string script_name;
	public string str;
	public string id;
	public float x;
	public float y;
	public float w;
	public float h;
	public float tex_x;
	public float tex_y;
	public float tex_w;
	public float tex_h;
	public Color color;
	public TextAnchor anchor;
	public bool flush;

	public GData(string name, Rect rect) : this(name, rect, string.Empty) {
	}

	/// <summary>
	/// The texture area starts at 0, 0 with the rect's own size.
	/// </summary>
	public GData(string name, Rect rect, string script_name) {
		this.name = name;
		this.script_name = script_name;
		type = string.Empty;
		str = string.Empty;
		id = string.Empty;
		x = rect.x;
		y = rect.y;
		w = rect.width;
		h = rect.height;
		tex_x = 0;
		tex_y = 0;
		tex_w = rect.width;
		tex_h = rect.height;
	}
}
