/*
 * Declares a callback that returns a string path for a given Unity Object asset.
 */
using UnityEngine;

public delegate string GetAssetPathDelegate(Object asset);
