/*
 * Declares a callback that returns a string for a string; ISpriteAggregator.Aggregate takes it as
 * path2Guid.
 */
using UnityEngine;

public delegate string GUIDFromPathDelegate(string guid);
