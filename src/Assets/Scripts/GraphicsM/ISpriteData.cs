/*
 * Declares, in GraphicsM, a contract that exposes a read-only array of GData entries.
 */
using UnityEngine;
namespace GraphicsM {
	public interface ISpriteData {
		GData[] gdata { get; }
	}
}
