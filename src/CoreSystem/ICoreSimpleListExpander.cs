namespace CoreSystem
{
	/// <summary>
	/// A cell of coreSimpleListExpander: dat is the item (null past the end of the list), en is true
	/// for list cells and false for the info panel, index is the data index (-1 for none).
	/// </summary>
	public interface ICoreSimpleListExpander
	{
		void OnDrawData( object dat, bool en, int index);
	}
}
