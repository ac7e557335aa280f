namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// The story screen's button bar; keeps what the screen is waiting for, which
    /// AdventureUiControl reads before acting on a click.
    /// </summary>
    public class CanvasUIHandler : ComponentsBase
    {
        public enum ModeType
        {
            None = 0,   // between lines: clicks are ignored
            Text,       // the text is being typed
            Wait,       // waiting for a click
            Select,     // choices are shown
        }

        public ModeType mode { get; private set; }

        public void SetModes(ModeType m)
        {
            mode = m;
        }
    }
}
