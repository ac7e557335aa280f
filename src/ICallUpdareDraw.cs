/// <summary>
/// A widget in a modal window that redraws itself from the current data when ControlBase asks.
/// </summary>
public interface ICallUpdareDraw
{
    void OnCallUpdareDraw();
}
