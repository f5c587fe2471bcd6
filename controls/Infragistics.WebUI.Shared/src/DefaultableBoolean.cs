// Tri-state boolean of the Infragistics.WebUI.* controls: not set (use the default), true or false.
namespace Infragistics.WebUI.Shared
{
    public enum DefaultableBoolean
    {
        NotSet = 0,
        Default = NotSet,
        True = 1,
        False = 2
    }
}
