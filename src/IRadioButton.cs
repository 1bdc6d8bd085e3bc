using UnityEngine;

/**
 * A radio-button in the EZGUI system allows the user to choose only one of a finite set of options.
 */
public interface IRadioButton
{
	/// <summary>
	/// The lower-case name matches Object.name, so a MonoBehaviour already satisfies it.
	/// </summary>
	bool Value
	{
		get;
		set;
	}
	
	string name
	{
		get;
		set;
	}
} 
