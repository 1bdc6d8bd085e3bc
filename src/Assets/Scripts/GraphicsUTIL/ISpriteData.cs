/*
 * Declares, in GraphicsUTIL, a contract that exposes a read-only array of GData entries.
 */
using UnityEngine;
namespace GraphicsUTIL {
	public interface ISpriteData {
		GData[] gdata { get; }
	}
}
