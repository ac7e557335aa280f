/// <summary>
/// One page of the option screen: OptionControl resets a page through it.
/// </summary>
public interface IOptionHandler
{
    void ResetOptionValue();
    void OnSetParam(string s, float value);
    void SetOptionViewValue();
    void SetOptionValueSet();
}
