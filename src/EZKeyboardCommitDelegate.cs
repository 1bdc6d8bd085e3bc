/*
 * Declares a callback that takes an IKeyFocusable control and returns nothing.
 */
using UnityEngine;

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
