/// <summary>
/// Data that GameDatasDataBase loads and saves.
/// </summary>
public interface IGameDatasDataBase
{
    /// <summary>
    /// Called right after the data is read, to fill what an older save left out.
    /// </summary>
    void OnLoadDataEnd();
    /// <summary>
    /// The object to print in debug output.
    /// </summary>
    object OnTestOutPut();
}
