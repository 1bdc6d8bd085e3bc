/*
 * Holds the base server address that request URLs are built from.
 */
using UnityEngine;

namespace CybeDex{
	public class Config {
		public static readonly string BASE_URL = "http://game-server.example/na_neko_puzzle_3/";

	
	}
}
