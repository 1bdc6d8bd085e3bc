/*
 * Declares a callback that loads a Unity Object from a path and type; ISpriteAggregator.Aggregate
 * takes it as load.
 */
using UnityEngine;

public delegate Object LoadAssetDelegate(string path, System.Type type);
