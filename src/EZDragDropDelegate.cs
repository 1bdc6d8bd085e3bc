/*
 * Declares a callback that receives an EZDragDropParams value and returns nothing.
 */
using UnityEngine;

public delegate void EZDragDropDelegate(EZDragDropParams parms);
