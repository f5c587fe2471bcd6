// The earlier name of this library's namespace, which some statistics pages still import; nothing in it is called.
namespace Infragistics.Excel { internal class Placeholder { } }
