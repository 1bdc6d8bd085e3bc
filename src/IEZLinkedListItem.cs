/** 
 * A linked list where each item manages its own list. This is useful when you create a list 
 * template to allow a linked list to live in a GameObject
 */
public interface IEZLinkedListItem<T>
{
	/// <summary>
	/// Each item holds its own neighbour links; the list exists only through these references.
	/// </summary>
	T prev
	{
		get;
		set;
	}
	
	T next
	{
		get;
		set;
	}
} 
