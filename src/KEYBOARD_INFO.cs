using UnityEngine;

/// <summary>
/// Being a struct, a default value has every flag false, insert 0 and keyboard type 0.
/// </summary>
public struct KEYBOARD_INFO
{
	/// <summary>
	/// The type of keyboard to use.
	/// </summary>
	public TouchScreenKeyboardType type;
	
	/// <summary>
	/// Should auto-correct be used?
	/// </summary>
	public bool autoCorrect;
	
	/// <summary>
	/// Is this a multiline entry?
	/// </summary>
	public bool multiline;
	
	/// <summary>
	/// Is this a secure entry?
	/// </summary>
	public bool secure;
	

	/// <summary>
	/// Should we alert the user of pending text?
	/// </summary>
	public bool alert;
	
	/// <summary>
	/// Should we hide the pending text?
	/// </summary>
	public bool hideInput;
	
	/// <summary>
	/// How much should be inserted into the box.
	/// </summary>
	public int insert;
}
