/*
 * Writes one uploaded file's bytes to a randomly named temporary target and later moves that file
 * to its posted name. StartFile must run first: it picks the random name, resolves DirectoryPath
 * and opens a stream of the kind set by UploadSettings.FileSaveTypeStream, either a file in that
 * directory or a memory stream. Write appends chunks to the stream. SaveFile renames the temporary
 * file to the posted name, and DeleteTemporaryFile discards it. Failures are traced and reported
 * through UploadProgressManager under the key given to the constructor rather than thrown.
 */
using System;
using System.IO;
using System.Web;
using System.Diagnostics;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// This is a helper class, responsible for writing posted file to the disk.
	/// </summary>
	internal class FileWriter : IDisposable
	{
		private string		_fileName;
		private string		_directoryPath;
		private string		_fullTemporaryFileName;
		private string		_originalFileName;
		/// <summary>
		/// Owned by this writer and closed by Dispose; the field is not cleared there, so callers
		/// reading FileStream afterwards get the closed instance.
		/// </summary>
		private Stream		_fileStream;
		/// <summary>
		/// StartFile overwrites this from UploadSettings, so the initial value only matters before
		/// StartFile runs.
		/// </summary>
		private FileSaveType _fileTypeSaveStream = FileSaveType.FileStream;
		/// <summary>
		/// Makes Dispose flush and close the stream at most once, since Write, RequestProcessor and
		/// its own Dispose can each call it.
		/// </summary>
		private bool		_isDisposed;
		/// <summary>
		/// Key under which every error from this writer is recorded in UploadProgressManager.
		/// </summary>
		private string		_key;

		internal string FileName
		{
			get { return this._fileName; }
			set	{ this._fileName = value; }
		}

		internal FileSaveType SaveTypeStream
		{
			get { return this._fileTypeSaveStream; }
			set { this._fileTypeSaveStream = value; }
		}

		internal Stream FileStream
		{
			get { return this._fileStream; }
			set { this._fileStream = value; }
		}

		internal string DirectoryPath
		{
			get
			{
				// Resolved once and cached. A configured path that already exists as a directory
				// is used as is; otherwise it is treated as a virtual path and mapped through the
				// current request. With no HttpContext the value stays null, and the next read
				// tries again.
				if (String.IsNullOrEmpty(this._directoryPath))
				{
					String directoryPath = UploadSettings.GetUploadPath;
					String directorySeparatorChar	= Path.DirectorySeparatorChar.ToString();

					if (Directory.Exists(directoryPath))
					{
						this._directoryPath = directoryPath;
					}
					else if (HttpContext.Current != null)
					{
						this._directoryPath = HttpContext.Current.Server.MapPath(directoryPath);
					}

					// A trailing separator lets callers build full paths by plain concatenation,
					// e.g. "C:\Up" becomes "C:\Up\", and "C:\Up\" + "abc.xyz" is then a valid file
					// path.
					if (!String.IsNullOrEmpty(this._directoryPath) && !this._directoryPath.EndsWith(directorySeparatorChar.ToString()))
					{
						this._directoryPath = String.Format("{0}{1}", this._directoryPath, directorySeparatorChar);
					}
				}

				return this._directoryPath;
			}
		}

		internal FileWriter(String key)
		{
			this._key = key;
		}

		/// <summary>
		/// Starts writing a file. This function creates a new temporary file and does all
		/// necessary preparations for writing.
		/// </summary>
		/// <param name="fileName">Filename</param>
		/// <returns>Temporary filename</returns>
		internal String StartFile(String fileName)
		{
			String temporaryFileName = String.Empty;

			this._originalFileName	= fileName;
			// A random name keeps concurrent uploads with the same posted name from sharing one
			// temporary file; the posted name is kept in _originalFileName for SaveFile.
			this._fileName = Path.GetRandomFileName();
			temporaryFileName = this._fileName;

			// Built in memory mode too, where no file is ever created, so DeleteTemporaryFile then
			// finds nothing to remove.
			this._fullTemporaryFileName = String.Format("{0}{1}", DirectoryPath, this._fileName);

			this._fileTypeSaveStream = UploadSettings.FileSaveTypeStream;
			// If opening fails, the stream stays null but the random name is still returned; a
			// later Write then lands in its catch block and returns false.
			try
			{
				if (this._fileTypeSaveStream == FileSaveType.FileStream)
				{
					this._fileStream = new FileStream(this._fullTemporaryFileName, FileMode.Create);
				}
				else if (this._fileTypeSaveStream == FileSaveType.MemoryStream)
				{
					this._fileStream = new MemoryStream();
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Could not start writing file. Thrown exception: {0}", ex.Message);
				SetError(FileError.InternalExceptionFileStarting);
			}

			return temporaryFileName;
		}

		/// <summary>
		/// Writes the given content to the temporary FileStream associated with the currently posted file.
		/// </summary>
		/// <param name="array">Content array to be written.</param>
		/// <param name="offset">Where in content array to begin from.</param>
		/// <param name="count">How many bytes to be written to the temporary file.</param>
		/// <returns>True if successful, false otherwise.</returns>
		internal Boolean Write(Byte[] array, Int32 offset, Int32 count)
		{
			Boolean success = true;
			try
			{
				// Any exception here, including one from a stream that was never opened, closes
				// the writer and reports a writing error; RequestProcessor reacts to the false
				// result by cancelling the upload.
				this._fileStream.Write(array, offset, count);
			}
			catch (Exception ex)
			{
				Trace.TraceError("Could not write file. Thrown exception: {0}", ex.Message);
				success = false;
				Dispose();
				SetError(FileError.InternalExceptionFileWriting);
			}

			return success;
		}

		internal void DeleteTemporaryFile()
		{
			// Removes only the random-named file; in memory mode nothing exists on disk, so this
			// does nothing.
			DeleteFile(this._fullTemporaryFileName);
		}

		/// <summary>
		/// Deletes the file with given name.
		/// </summary>
		/// <param name="fileName"></param>
		internal void DeleteFile(String fileName)
		{
			try
			{
				// A missing file is not an error; only a failed delete is reported.
				if (File.Exists(fileName))
				{
					File.Delete(fileName);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Could not delete file {0}. Thrown exception: {1}", fileName, ex.Message);
				SetError(FileError.InternalExceptionFileDeleting);
			}
		}
		
		/// <summary>
		/// Saves the temporary file to the target destination, and deletes temporary file
		/// </summary>
		internal void SaveFile()
		{
			// Path.GetFileName strips any directory part from the posted name, so the target
			// always lies in DirectoryPath. An existing file with that name is deleted first
			// because File.Move does not overwrite.
			String fileName = String.Format("{0}{1}", DirectoryPath, Path.GetFileName(_originalFileName));
			// Nothing to save when the temporary file was never created or has already been
			// removed.
			if (!File.Exists(this._fullTemporaryFileName))
			{
				return;
			}

			if (File.Exists(fileName))
			{
				DeleteFile(fileName);
			}
			try
			{
				File.Move(this._fullTemporaryFileName, fileName);
			}
			catch (Exception ex)
			{
				Trace.TraceError("Could not rename file from temporary to original filename. Thrown exception: {0}", ex.Message);
				SetError(FileError.InternalExceptionFileWriting);
			}
			// After a successful move the temporary name no longer exists, so this only has an
			// effect when the move failed.
			DeleteFile(this._fullTemporaryFileName);
		}

		/// <summary>
		/// Closes the temporary file, releasing internal resources.
		/// </summary>
		public void Dispose()
		{
			// Calls after the first do nothing, and a writer whose stream was never opened is left
			// untouched. Flush comes before Close so that buffered bytes of a file stream reach
			// the disk.
			if (_fileStream != null && !_isDisposed)
			{
				_isDisposed = true;
				this._fileStream.Flush();
				this._fileStream.Close();
				this._fileStream.Dispose();
			}
		}

		private void SetError(FileError error)
		{
			// Routes every failure to the shared progress manager instance under this writer's
			// key.
			UploadProgressManager.Instance.SetError(error, _key);
		}
	}
}
