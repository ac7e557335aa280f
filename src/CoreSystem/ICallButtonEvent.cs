namespace CoreSystem
{
	/// <summary>
	/// A control whose click can be run from code.
	/// </summary>
	public interface ICallButtonEvent
	{
		void ExecuteClick();
	}
}
