// Missing types of part 044 (upload control, video player, jQuery widget framework) written from their callers.
using System;

namespace Infragistics.Web.UI
{
	/// <summary>Version strings of the library's design-time assembly, used in editor attributes.</summary>
	public static class AssemblyVersion
	{
		public const string Version = Infragistics.Web.UI.Framework.AssemblyVersionJQuery.Version;
		public const string AssemblyFull = Infragistics.Web.UI.Framework.AssemblyVersionJQuery.DesignerAssemblyName;
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>An object written into a jQuery widget's options.</summary>
	public interface IJQueryOption
	{
		string ToOption();
	}
}

namespace Infragistics.Web.UI.EditorControls
{
	public enum UploadStatus { NotStarted = 0, Started = 1, Finished = 2, CancelledByClientCommand = 3, CancelledByClientConnection = 4, CancelledByEvent = 5, FileSizeExceeded = 6, NoSuchFile = 7 }
	public enum FileError
	{
		None = 0, FileSizeExceeded, MimeTypeValidation, KeyFileNotFound, ServerSideCancel, InternalErrorHeaderParsing, InternalExceptionFileStarting,
		InternalExceptionFileWriting, InternalExceptionFileDeleting
	}
	public enum FileSaveType { FileStream = 0, MemoryStream = 1 }
	public enum FileUploadMode { Single = 0, Multiple = 1 }
	public enum SizeMetric { Auto = 0, Bytes = 1, Kilobytes = 2, Megabytes = 3 }

	/// <summary>The file an upload event is about.</summary>
	public interface IUploadEventArgs
	{
		Int64 FileSize { get; }
		UploadStatus FileStatus { get; }
		String FileName { get; }
		String FolderPath { get; }
		String MimeType { get; }
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Sets up the script and style imports of the jQuery-based controls once per request. The library's client
	/// scripts are not part of this build, so no script is registered; the page is marked as initialized.
	/// </summary>
	internal class ImportManager
	{
		private const string Key = "__ig_jquery_imports";
		private readonly System.Web.UI.Control _owner;

		internal ImportManager(System.Web.UI.Control owner) { _owner = owner; }

		internal void EnsureInitialized(System.Web.UI.Control control)
		{
			System.Web.HttpContext context = System.Web.HttpContext.Current;
			if (context != null && context.Items[Key] == null)
				context.Items[Key] = control ?? _owner;
		}
	}
}
