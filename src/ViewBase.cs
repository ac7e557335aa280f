
/// <summary>
/// Common base of the views a ControlBase drives: the view's state, the token a control picks it
/// by, and the setup and redraw calls.
/// </summary>
public abstract class ViewBase : ComponentsBase {

  public enum ViewStatus{
    StandBy,
    Processing,
    Wait
  };

  protected ViewStatus _isState;

  /// <summary>
  /// Set by a subclass in Start; InformationCutinControl picks a view by it.
  /// </summary>
  protected string _Token;
  public string Token { get { return _Token; } }

  /// <summary>
  /// Called by the control to set the view up; DrawUpdate redraws it from the data.
  /// </summary>
  public abstract void SetInitialize(object obj);

  public abstract void DrawUpdate();
}
