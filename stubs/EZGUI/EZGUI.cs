// Stand-in for EZGUI (an asset-store package that no registry serves): UIButton.SetColor, which the game calls,
// and bare declarations of the types that the first commit's EZGUI interface files name.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button's colour is its renderer's.
	public void SetColor(Color c)
	{
		renderer.material.color = c;
	}
}

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
	}
}

public class CSpriteFrame
{
}

public class TextureAnim
{
}

public interface IUIObject
{
}

public interface IEZDragDrop
{
}

public interface IKeyFocusable
{
}

public struct POINTER_INFO
{
}

public struct EZDragDropParams
{
}
