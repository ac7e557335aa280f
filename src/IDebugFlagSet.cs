/// <summary>
/// A debug flag widget: set up by name, redrawn from GameDatas.
/// </summary>
public interface IDebugFlagSet
{
    void SetInit(string s);
    void OnChange();
}
