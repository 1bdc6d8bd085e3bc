using UnityEngine;

/** 
 * A sloppy way to address the lack of Unity support for script selection in an inspector.
 * Stock scripts link together event with a UnityEngine.Object and a target method.  InPower
 * provides script-less GUI options so that you don't need to create scripts to handle
 * every event in your game.  The problem comes in when the script-less GUI method is
 * linked to a script where the target method IS custom.  It would be nice if we could
 * show a popup list in the inspector of every possible script available for selection.
 * Unity's API doesn't allow us to do that.
 */ 
public interface IGUIScriptSelector
{
	/**
	 * When called, should draw a nice full inspector for a Unity script to allow for
	 * target method selection.
	 */
	MonoBehaviour DrawScriptSelection(MonoBehaviour script, ref string method);
} 
