using UnityEngine;

public interface ISpriteAnimatable
{
	/**
		* Evolve this object over time. This is provided for objects that might want to drift their aggregated
		* frames with additional alpha etc.
		*/
	bool StepAnim(float time);
	
	/// <summary>
	/// prev and next let each animatable sit in a linked list without a separate node object.
	/// </summary>
	ISpriteAnimatable prev
	{
		get;
		set;
	}
	
	ISpriteAnimatable next
	{
		get;
		set;
	}
}
