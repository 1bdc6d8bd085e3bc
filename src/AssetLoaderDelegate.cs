/*
 * Declares a callback that loads a Unity Object from a path string and a requested type.
 */
using UnityEngine;

public delegate Object AssetLoaderDelegate(string path, System.Type type);
