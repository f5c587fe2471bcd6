// Part of the POP3/MIME library whose other pieces stand in this folder: the logging interface
// that DiagnosticsLogger implements.
namespace OpenPop.Common.Logging
{
    public interface ILog
    {
        void LogError(string message);
        void LogDebug(string message);
    }
}
