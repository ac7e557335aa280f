/// <summary>
/// An option data set that can go back to its defaults.
/// </summary>
public interface IOptionDataSetBase
{
    void ResetValue();
}
