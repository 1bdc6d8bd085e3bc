/*
 * Enumerates drag-and-drop phases, with fixed values from Begin (0) to Dropped (6).
 */
using UnityEngine;

public enum EZDragDropEvent
{
	Begin = 0,
	Update = 1,
	DragEnter = 2,
	DragExit = 3,
	Cancelled = 4,
	CancelDone = 5,
	Dropped = 6
}
