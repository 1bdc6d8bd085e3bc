/*
 * Declares a callback that receives a POINTER_INFO by reference, so a handler can modify it.
 */
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
