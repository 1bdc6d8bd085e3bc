/*
 * Contract for a UI object with drag-drop support that can add and remove child and subject
 * GameObjects.
 */
using UnityEngine;

public interface IUIContainer : IEZDragDrop, IUIObject
{
	void AddChild(GameObject go);
	void RemoveChild(GameObject go);
	void AddSubject(GameObject go);
	void RemoveSubject(GameObject go);
}
