using UnityEngine;

/**
 * An ISpriteAggregator is anything that can pack a set of @ref CSpriteFrame objects
 * together into a single texture for optimal rendering.
 */
public interface ISpriteAggregator
{
	/**
	 * Important.  Call this function before accessing any data structures here that will tell you information
	 * about how your sprites were arranged in the texture.
	 * @param guid2Path Callback to a function that will translate GUIDs into paths on disk.
	 * @param load A function you can provide that will load your asset for you.  This function takes a string "path" as an argument.  The path
	 * given will be of the form "PREFIX:PATH".  This allows you to control how your resources are loaded from disk.<br /><br />
	 * For example, if you know you will have dynamically downloaded your sprite images
	 * at run-time, you might provide a function that checks if the image exists in a web cache. If
	 * it does, the function would laod it from there, otherwise, it would start downloading the web asset
	 * if the WWW object does not exist or would otherwise return null if results are not yet available.<br /><br />
	 * Another way to use this callback is to provide a collection of assets (all as sub-assets of a given asset, created in-editor) to the 
	 * system that you can use to build your spritesheet.  This avoids loading things down from disk
	 * each time you try to create a new sprite sheet via this plugin.  You can create fake paths with prefixes that the user cannot
	 * edit and point these fake-paths at your source art.  This allows the user to edit your source art all in one place but also
	 * load this collection of art to pack their sprites into spritesheets specific to their needs.
	 * @param path2Guid Returns a GUID for a given path.
	 */
	void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
	
	/**
	 * Returns a list of all of the source textures for this sprite sheet. 
	 */
	Texture2D[] SourceTextures
	{
		// Per the Aggregate note, read this only after Aggregate has run.
		get;
	}
	
	/**
	 * Returns a list of all sprite frames available in this sprite sheet. Useful for buttons, sprites, and other things that need to know
	 * about where their image resources are.
	 */
	CSpriteFrame[] SpriteFrames
	{
		// Also valid only after Aggregate has run.
		get;
	}
	
	/**
	 * Returns the final packed material to use with the given sprites.
	 */
	Material GetPackedMaterial(out string errString);

	CSpriteFrame DefaultFrame
	{
		get;
	}

	/// <summary>
	/// Some Aggregators ignore UV settings.  Namely the TK2D Aggregator wants a specific UV coordinate space
	/// and ignores changes to the sprites UVs.  Because this is odd, we communicate to the UI Controller when this
	/// occurs internally.
	/// </summary>
	/// <param name="uvs">The UVs returned by the Sprite Aggregator.</param>
	void SetUVs(Rect uvs);

	/// <summary>
	/// Matches Component.gameObject, so a MonoBehaviour implementer satisfies it without extra
	/// code.
	/// </summary>
	GameObject gameObject { get; }

	bool DoNotTrimImages { get; }
}
