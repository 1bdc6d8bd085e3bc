/*
 * Declares a callback that takes an IUIObject argument and returns nothing.
 */
using UnityEngine;

public delegate void EZValueChangedDelegate(IUIObject obj);
