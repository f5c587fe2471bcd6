// The navigator's namespace, which the settings pages import; nothing in it is called.
namespace Infragistics.WebUI.UltraWebNavigator { internal class Placeholder { } }
