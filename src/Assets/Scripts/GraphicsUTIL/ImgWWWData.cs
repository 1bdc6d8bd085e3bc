/*
 * A plain value type that groups a directory and a name with a WWW request and a Timer.
 */
using UnityEngine;
using System.Threading;
namespace GraphicsUTIL {
	public struct ImgWWWData {
		public string directory;
		public string name;
		public WWW www;
		public Timer timer;
	}
}
