/*
 * Declares a callback that returns a string for a string; ISpriteAggregator.Aggregate takes it as
 * guid2Path.
 */
using UnityEngine;

public delegate string PathFromGUIDDelegate(string path);
