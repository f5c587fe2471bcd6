/*
 * Parses a multipart/form-data request body that arrives in arbitrary chunks and streams each file
 * part into a FileWriter. ProcessData runs once per chunk: it joins leftover bytes with the new
 * ones, finds boundaries and header ends by byte search, parses each part header, starts a file
 * and validates its content type, then writes body bytes until the "\r\n" + boundary delimiter
 * appears. The flags _isInHeader, _isInRequestBody and _isInFile carry the parse state between
 * calls, and _buffer carries the unconsumed tail. Progress, errors and completion go through
 * UploadProgressManager and the UploadInfo created for each file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// This is the principal class used for the upload functionality. Its main
	/// responsibilities are as follow:
	/// -Processes bytes provided from the HttpModule, extracting the MimeType of a posted file,
	/// -Validates the current posted file MimeType from the allowed filters,
	/// -For complex cases responds with error to the client,
	/// -Activates the writing component, FileWriter, to write changes on the HDD.
	/// </summary>
	public class RequestProcessor : IDisposable
	{
		#region Members

		/// <summary>
		/// Set by CancelUpload or by a failed write; once it is true the module stops reading
		/// chunks.
		/// </summary>
		private Boolean		_isCancelUpload;
		private Boolean		_isInRequestBody;
		private Boolean		_isInHeader;
		/// <summary>
		/// True only while the current part has a file name and a FileWriter; SaveContent drops the
		/// body bytes of every other part.
		/// </summary>
		private Boolean		_isInFile;
		private Boolean		_isError;
		/// <summary>
		/// Set when a file part's closing delimiter is reached; once it is true the module reads no
		/// further chunks.
		/// </summary>
		private Boolean		_isFinished;
		/// <summary>
		/// Content-Length of the whole request as received by the module, passed on to each
		/// UploadInfo.
		/// </summary>
		private Int64		_fileLength;
		/// <summary>
		/// Counts only bytes actually written to a file.
		/// </summary>
		private Int32		_currentlyUploadedBytes;
		private String		_contentType;
		private String		_controlId;
		private String		_key = String.Empty;
		/// <summary>
		/// Unconsumed tail of earlier chunks, prepended to the next chunk; null when everything was
		/// consumed.
		/// </summary>
		private Byte[]		_buffer;
		private Encoding	_encoding;
		/// <summary>
		/// boundary + "--\r\n", the closing delimiter that follows the last part.
		/// </summary>
		private Byte[]		EOF;		// End Of File
		private Byte[]		_boundary;	// boundary separator
		private Byte[]		EOH;		// End Of Header
		private Byte[]		_crlf;
		/// <summary>
		/// "\r\n" + boundary, which ends a part's body; the CRLF before the boundary belongs to the
		/// delimiter, not to the file content.
		/// </summary>
		private Byte[]		ENDREQUEST;
		/// <summary>
		/// A single "\r", used to find where a delimiter split across two chunks might begin.
		/// </summary>
		private Byte[]		CR;			// Carriage Return
		

		private FileWriter			_fw;
		private UploadProgressManager _upm;
		private UploadInfo _uploadInfo;
		#endregion Members

		#region Properties

		internal Boolean IsError
		{
			get { return this._isError; }
			set { this._isError = value; }
		}
		#endregion Properties

		#region Methods

		#region Internal

		#region FileUploadStatus
		internal UploadStatus FileUploadStatus
		{
			get
			{
				// NotStarted until a file part has been started and its UploadInfo exists.
				UploadStatus status = UploadStatus.NotStarted;
				if (this._uploadInfo != null)
				{
					status = this._uploadInfo.FileStatus;
				}
				return status;
			}
		} 
		#endregion //FileUploadStatus

		#region IsCancelUpload
		internal Boolean IsCancelUpload
		{
			get { return this._isCancelUpload; }
		} 
		#endregion //IsCancelUpload

		#region IsFinished
		internal Boolean IsFinished
		{
			get { return this._isFinished; }
		} 
		#endregion //IsFinished

		#region FileStream
		internal Stream FileStream
		{
			get
			{
				if (this._fw != null)
				{
					return this._fw.FileStream;
				}
				return null;
			}
		} 
		#endregion // FileStream

		#region ProcessData
		/// <summary>
		/// Always returns true; the outcome is read from IsError, IsCancelUpload and IsFinished.
		/// Example with boundary "--boundary": a chunk that ends in "data\r\n--bou" while inside a
		/// file writes "data" and keeps "\r\n--bou" for the next call, so a delimiter split across
		/// chunks is never written as content.
		/// </summary>
		internal Boolean ProcessData(Byte[] bytes, Int32 count)
		{
			Int32 offset = 0;
			Int32 index = 0;
			Int32 limit = 0;
			Int32 indexEndOfHeader = 0;
			Int32 indexEndRequest = -1;

			Boolean isFinishingFinished = false;

			Dictionary<String, String> header = null;

			String fileName = String.Empty;

			// 'buffer' contains all bytes processed from the previous iterations.
			Byte[] buffer;
			if (this._buffer != null)
			{
				// Append the new bytes to the bytes processed from the previous iterations.
				buffer = new Byte[this._buffer.Length + count];
				Buffer.BlockCopy(this._buffer, 0, buffer, 0, this._buffer.Length);
				Buffer.BlockCopy(bytes, offset, buffer, this._buffer.Length, count);
			}
			else
			{
				// This is the first function call, so buffer is empty.
				// Copy the newly added bytes to the buffer.
				buffer = new Byte[count];
				Buffer.BlockCopy(bytes, offset, buffer, 0, count);
			}

			// Determine the length of the whole buffer.
			limit = buffer.Length;

			// Determine the position of the EOF, only to exit the loop
			// because of it, without trying to find the next boundary.
			Int32 indexEOF = FirstIndexOf(buffer, this.EOF);

			Int32 indexOfBoundary = -1;


			// Do the loop until we reach the end of the buffer
			while (index < limit)
			{
				// If we are in the request body, we should determine when does it end,
				// ie. where is the end of the file and write that to the disk.
				if (this._isInRequestBody)
				{
					// Try to find the end of the request body
					indexEndRequest = FirstIndexOf(buffer, this.ENDREQUEST, index);
					
					// ENDREQUEST wasn't found, we should do the rest of the processing as usually
					if (indexEndRequest == -1)
					{
						// This code-path is executing on every iteration, and we must remember
						// latest buffer (we will need them on the next iteration)
						this._buffer = null;

						// A delimiter cut off by the end of the chunk can only start at the last
						// CR at or after index.
						Int32 indexLastCR = LastIndexOf(buffer, CR, index);

						// If we find CR, and the ENDREQUEST could possibly start somewhere
						// AFTER that CR, we should save the bytes processed so far, and
						// remember only the bytes starting from the CR position, and
						// continue the loop.
						// If we didn't do that, we could possibly write ENDREQUEST delimiter
						// as a part of the content.
						if (indexLastCR != -1 && CheckArrayContainsArray(buffer, this.ENDREQUEST, index) != -1)
						{
							if (indexLastCR - index > 0)
							{
								// Do the content saving, from where we are to the CR position
								SaveContent(buffer, index, indexLastCR-index, this._isInFile);
							}

							if (indexLastCR > limit - 1)
							{
								// We should break the loop at this point, since we have already
								// saved processed buffers
								break;
							}

							// Remember the buffers starting from the CR position
							this._buffer = new Byte[limit - indexLastCR];
							// The kept tail starts at the CR, so the next call sees the complete
							// "\r\n" + boundary once the rest arrives.
							Buffer.BlockCopy(buffer, indexLastCR, this._buffer, 0, limit - indexLastCR);

							// ...and break the loop, since we have already saved the content.
							break;
						}
						else
						{
							// Code reaches this point if the condition indexLastCR != -1 is not met,
							// or if the condition CheckArrayContainsArray() is not met.
							
							// Process the rest of the buffer, because we can be certain
							// there will be no delimiters in it.
							SaveContent(buffer, index, limit-index, this._isInFile);

							// Break the loop, since we have already saved processed buffers
							break;
						}
					}
					else
					{
						// ENDREQUEST was found, it means we should write the content up to 
						// that point, if the newly found index is greater than our current position.
						//
						// Since there is a real possibility that those bytes marks the end of the file
						// we can't call them content.
						if (indexEndRequest >= 0)
						{
							// For a file part the CRLF before the boundary is left out, e.g. body
							// at 100 and delimiter at 150 write 50 bytes. For other parts the
							// count grows by the CRLF length, but SaveContent ignores those bytes
							// anyway.
							offset = indexEndRequest - index;

							if (!this._isInFile)
							{
								offset += this._crlf.Length;
							}
							SaveContent(buffer, index, offset, this._isInFile);
						}

						// If we are currently in the file, we should close FileWriter,
						if (this._isInFile)
						{
							// The file stream is closed before SetFinishingFile runs, so the
							// temporary file is complete on disk at that point.
							if (this._fw.SaveTypeStream == FileSaveType.FileStream)
								this._fw.Dispose();

							this._isFinished = true;
							if (_uploadInfo != null)
							{
								// A true result discards the temporary file below, while false
								// moves it to its posted name.
								isFinishingFinished = this._upm.SetFinishingFile(_uploadInfo);

								// Set the final status in the upload info
								this._uploadInfo.FileStatus = UploadStatus.Finished;
							}
							if (this._fw.SaveTypeStream == FileSaveType.FileStream)
							{
								if (isFinishingFinished)
									this._fw.DeleteTemporaryFile();
								else
									// ...and save it to the disk, replacing the temporary filename
									// with the original posted filename.
									this._fw.SaveFile();
							}
							else
								this._fw.Dispose();

							// Clearing the writer makes FileStream, and with it
							// UploadInfo.FileStream, return null from here on.
							this._fw = null;
						}

						// Exit the request body,
						this._isInRequestBody = false;
						// After the state reset, index points at the CR of the delimiter, so the
						// boundary search on the next pass finds this same boundary two bytes
						// further on.
						this._isInHeader = false;
						this._isInFile = false;

						// clear the current buffer,
						this._buffer = null;

						// and set index to the end of the request body, so that we can continue the loop
						index = indexEndRequest;

						// Continue the loop, ie. search for the next file or for EOF.
						continue;
					}
				}

				// Not in the request body
				// Maybe we are in the middle of the header, find the end of the header.
				//
				// We would only get to this point if we processed buffer only partially,
				// and then again enter the loop from top, but with incomplete end of header.
				if (this._isInHeader)
				{
					// Reached only when an earlier call stopped before a header end; the saved
					// tail starts at or before a boundary, so the boundary search below finds it
					// again.
					indexEndOfHeader = FirstIndexOf(buffer, this.EOH, index);
					if (indexEndOfHeader == -1)
					{
						// The header end is still missing, so the whole remainder is kept and this
						// call ends.
						this._buffer = new Byte[limit - index];
						System.Buffer.BlockCopy(buffer, index, this._buffer, 0, limit - index);
						this._isInRequestBody = false;
						this._isInHeader = true;
						break;
					}
					else
					{
						this._isInHeader = false;
						this._isInRequestBody = false;
					}
				}

				// Determine the position of next boundary
				indexOfBoundary = FirstIndexOf(buffer, this._boundary, index);

				// This could mean that we reached the end of the file
				if (indexOfBoundary != -1)
				{
					// Check if we reached the end of all files
					if (indexOfBoundary == indexEOF)
					{
						// Get the content to the end, and exit the loop.
						SaveContent(buffer, indexOfBoundary, limit - indexOfBoundary, false);
						// The call above passes false, so nothing is written; reaching the closing
						// delimiter just ends the processing of this chunk.
						break;
					}

					// Search for the header end
					indexEndOfHeader = FirstIndexOf(buffer, this.EOH, indexOfBoundary);

					// We have enough bytes to proceed to the header processing
					if (indexEndOfHeader != -1)
					{
						// We are in the request body which should contain the file content
						this._isInHeader = false;
						this._isInRequestBody = true;

						// The header range runs from the boundary through the blank line, leaving
						// out its final LF. Any exception leaves header null, which is then
						// reported as a header parsing error.
						try
						{
							// Exctract data from the Multipart mime header,
							// so that we can be able to get the filename and content type.
							header = this.ParseHeader(buffer, indexOfBoundary, indexEndOfHeader + this.EOH.Length - 1);
						}
						catch (Exception ex)
						{
							Trace.TraceError("Could not parse header in request processor. Throw exception: {0}", ex.Message);
						}

						// A part without both filename and Content-Type, such as an ordinary form
						// field, sets IsError and stops processing.
						if (header != null && header.ContainsKey("filename") && header.ContainsKey("Content-Type"))
						{
							// We must handle the possibility that filename in header hs quotes in it
							fileName = header["filename"];
							// Example: "\"C:\\docs\\a.txt\"" becomes C:\docs\a.txt, and
							// GetFileName then yields a.txt. An invalid path character empties the
							// name instead, which StartFile reports as a header error.
							fileName = fileName.Trim('\"', '\'').Trim();

							// ...and extract just filename
							try
							{
								fileName = Path.GetFileName(fileName);
							}
							catch (ArgumentException ex)
							{
								fileName = string.Empty;
								Trace.TraceError("Error processing filename while analyzing request header. Thrown exception: {0}", ex.Message);
							}

							// Start the new file
							_contentType = header["Content-Type"];
							// StartFile runs before validation, so a rejected type still has a
							// writer and an UploadInfo; RemoveFile later deletes its temporary
							// file.
							this.StartFile(fileName);

							// Validate mime-type
							if (!this.ValidateMIMEType(_contentType))
							{
								this.IsError = true;
								this._upm.SetError(FileError.MimeTypeValidation, this._key);
								break;
							}

							// Clear buffer
							this._buffer = null;

							// Prepare to continue the loop
							index = indexEndOfHeader + this.EOH.Length;
							// Body bytes begin right after the blank line; the next pass enters
							// the request-body branch.
							continue;
						}
						else
						{
							this.IsError = true;
							this._upm.SetError(FileError.InternalErrorHeaderParsing, this._key);
							break;
						}
					}
					else
					{
						// The EndOfHeader was outside of the current buffer, so we should remember
						// the whole buffer and do the processing in the next iteration.
						_buffer = new Byte[limit - indexOfBoundary];
						// The header end has not arrived yet, so everything from the boundary
						// onward is kept for the next chunk.
						Buffer.BlockCopy(buffer, indexOfBoundary, _buffer, 0, limit - indexOfBoundary);
						_isInHeader = true;
						_isInRequestBody = false;
						break;
					}
				}
				else
				{
					// Boundary was not found, and we should store the unprocessed bytes for the next iteration.
					_buffer = new Byte[limit - index];
					// Marking the state as header makes the next call look for a header end first,
					// then search for the boundary again from the kept bytes.
					Buffer.BlockCopy(buffer, index, _buffer, 0, limit - index);
					_isInHeader = true;
					_isInRequestBody = false;
					_isInFile = false;
					break;
				}
			}

			return true;
		}
		#endregion //ProcessData
		/// <summary>
		/// Cancels the current upload.
		/// </summary>
		internal void CancelUpload()
		{
			this._isCancelUpload = true;
		}

		/// <summary>
		/// Deletes the file, because the client sent us the FileDelete command,
		/// or if something went wrong, or if the user has deselected a file before
		/// uploading had began.
		/// </summary>
        internal void RemoveFile(Boolean isClientDisconnected, Boolean isToRemoveWithoutDelay)
		{
            // Removes the progress entry first, then closes the writer and deletes any temporary
            // file left behind. After a successful SaveFile the writer is already null, so a saved
            // file is untouched.
            this._upm.RemoveUploadInfo(this._key, isClientDisconnected, isToRemoveWithoutDelay);
            if (this._fw != null)
            {
                this._fw.Dispose();
                this._fw.DeleteTemporaryFile();
            }
		}
		#endregion // Internal

		#region Constructors

		/// <summary>
		/// Responsible constructor to be used by the HttpModule.
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="boundary"></param>
		/// <param name="fileLength"></param>
		/// <param name="key"></param>
		/// <param name="controlId"></param>
		internal RequestProcessor(Encoding encoding, String boundary, Int64 fileLength, String key, String controlId)
		{
			this._buffer = null;
			this._encoding = encoding;

			// Set request boundary
			this._boundary = this._encoding.GetBytes(boundary);
			// All delimiters are encoded with the body's encoding so that byte searches match.
			// Example: boundary "--abc" gives EOF "--abc--\r\n", ENDREQUEST "\r\n--abc" and EOH
			// "\r\n\r\n".
			this.EOF = this._encoding.GetBytes(boundary + "--\r\n");

			// Delimiters
			this.EOH = this._encoding.GetBytes("\r\n\r\n");
			this.CR = this._encoding.GetBytes("\r");
			this.ENDREQUEST = this._encoding.GetBytes("\r\n" + boundary);
			this._crlf = this._encoding.GetBytes("\r\n");

			this._key = key;
			this._controlId = controlId;
			this._fileLength = fileLength;
			// Shared singleton, also used by FileWriter and the module.
			this._upm = UploadProgressManager.Instance;
		}
		#endregion Constructors

		#region Private Methods

		#region StartFile
		/// <summary>
		/// Starts writing the new file.
		/// </summary>
		/// <param name="fileName"></param>
		private void StartFile(String fileName)
		{
			String temporaryFileName = String.Empty;
			// An empty name, whether it was absent or cleared by Path.GetFileName, records a
			// header parsing error and leaves _isInFile false, so the part's bytes are skipped.
			if (!String.IsNullOrEmpty(fileName))
			{
				// Since we have valid filename, we know that we are starting a new file
				this._isInFile = true;

				// Prepare for writing
				this._fw = new FileWriter(_key);
				temporaryFileName = this._fw.StartFile(fileName);
                // Passing this processor lets the new UploadInfo reach the writer's stream, cancel
                // the upload and flag errors.
                this._uploadInfo = this._upm.UploadNewFile(fileName, temporaryFileName, this._fw.DirectoryPath, this._fileLength, this._currentlyUploadedBytes, this._key, this._controlId, this._contentType, this);
			}
			else
			{
				this._upm.SetError(FileError.InternalErrorHeaderParsing, this._key);
				this._isInFile = false;
				this.IsError = true;
			}
		}
		#endregion //StartFile
		
		#region ValidateMIMEType

		private Boolean ValidateMIMEType(String contentType)
		{
			// Obtain MimeTypeFilter

			String mimeTypeFilter = UploadSettings.AllowedMimeTypes;

			// A setting of "*" or an empty setting allows every content type.
			if (mimeTypeFilter == "*" || String.IsNullOrEmpty(mimeTypeFilter))
				return true;

			// Check if we are allowing the file via MimeType
			mimeTypeFilter = String.Format("{0}{1}{0}", "|", mimeTypeFilter);
			// Wrapping both values in "|" makes the match whole-entry. With filter
			// "image/png|image/gif", "|image/gif|" is found, but "image/g" becomes "|image/g|" and
			// is rejected.
			contentType = String.Format("{0}{1}{0}", "|", contentType);

			if (mimeTypeFilter.Contains(contentType))
				return true;
			else
				return false;
		}
		#endregion //ValidateMIMEType

		#region SaveContent
		/// <summary>
		/// Bytes of non-file parts and calls made after the writer is gone are dropped; count &lt;=
		/// 0 covers empty ranges worked out by the caller.
		/// </summary>
		private void SaveContent(Byte[] arr, Int32 offset, Int32 count, Boolean inFile)
		{
			// No need to proceed if there are no additional bytes.
			if (count <= 0 || this._fw == null)
				return;

			// These bytes are to be written to the disk
			if (inFile)
			{
				// Try writing to the disk,
				// if writing fails, cancel the upload.
				if (!this._fw.Write(arr, offset, count))
				{
					// Error occurs
					this._isCancelUpload = true;
					// A failed write marks the upload cancelled so the module stops reading; the
					// writer has already closed its stream.
					return;
				}

				// Increament the total number of bytes posted (upload progress),
				this._currentlyUploadedBytes += count;
				if (this._uploadInfo != null)
				{
					this._uploadInfo.UploadedBytes = this._currentlyUploadedBytes;
				}
			}
		}
		#endregion //SaveContent

		#region ParseHeader
		private Dictionary<String, String> ParseHeader(Byte[] input, Int32 startOfHeader, Int32 endOfHeader)
		{
			// Exctract the header as string
			String header;
			// Decodes the given byte range, skips the boundary line up to its first CRLF and stops
			// at the blank line. Example: "--abc\r\nContent-Disposition: form-data; name=\"f\";
			// filename=\"a.txt\"\r\nContent-Type: text/plain\r\n\r" yields
			// Content-Disposition=form-data, name="f", filename="a.txt" with its quotes, and
			// Content-Type=text/plain.
			header = this._encoding.GetString(input, startOfHeader, endOfHeader - startOfHeader);

			Int32 indexStartOfHeader = header.IndexOf("\r\n", 0);
			if (indexStartOfHeader < 0)
				return null;

			Int32 indexEndOfHeader = header.IndexOf("\r\n\r", indexStartOfHeader);
			if (indexEndOfHeader < 0)
				return null;

			header = header.Substring(indexStartOfHeader, indexEndOfHeader - indexStartOfHeader);

			Dictionary<String, String> result = new Dictionary<string, string>();

			String[] headerParts = Regex.Split(header, "\r\n");

			String[] splitParts;
			String[] keyValue;
			foreach (String part in headerParts)
			{
				// Splits only at semicolons followed by an even number of quotes, that is, outside
				// quoted values, so filename="a;b.txt" stays whole.
				splitParts = Regex.Split(part, ";(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
				for (Int32 i = 0; i < splitParts.Length; i++)
				{
					if (i == 0)
					{
						keyValue = splitParts[i].Split(':');
					}
					else
					{
						// Later segments are split at the first "=" only, so a value may itself
						// contain "=".
						keyValue = splitParts[i].Split(new Char[] { '=' }, 2);
					}

					if (keyValue.Length == 2)
					{
						// Dictionary.Add throws on a repeated key; the caller catches that and
						// treats the header as unparsed.
						result.Add(keyValue[0].Trim(), keyValue[1].Trim());
					}
				}
			}

			return result;
		}
		#endregion //ParseHeader

		#region CheckArrayContainsArray
		/// <summary>
		/// Detects a partial copy of search at the very end of source. It takes the last occurrence
		/// of search[0] and returns its position only when that position is at or after startIndex,
		/// fewer than search.Length bytes follow it, and those bytes match the start of search;
		/// otherwise it returns -1. Example: a source ending in "\r\n--ab" with search "\r\n--abc"
		/// returns the position of that "\r".
		/// </summary>
		private Int32 CheckArrayContainsArray(Byte[] source, Byte[] search, Int32 startIndex)
		{
			Int32 sl = source.Length;
			Int32 pl = search.Length;
			Int32 i = 0;

			Int32 index = Array.LastIndexOf(source, search[0]);
			if (index == -1 || index < startIndex || (sl - index) >= pl)
				return -1;

			for (Int32 j = index; j < sl; j++)
			{
				if (search[i++] != source[j])
				{
					index = -1;
					break;
				}
			}

			return index;
		}
		#endregion CheckArrayContainsArray

		#region LastIndexOf
		private Int32 LastIndexOf(Byte[] source, Byte[] search)
		{
			return LastIndexOf(source, search, 0);
		}

		/// <summary>
		/// ProcessData calls this only with the one-byte CR pattern. For that pattern the result is
		/// the last position of that byte in source, or -1 when none exists at or after
		/// startSearch.
		/// </summary>
		private Int32 LastIndexOf(Byte[] source, Byte[] search, Int32 startSearch)
		{
			Int32 sl = source.Length;
			Int32 pl = search.Length;
			Int32 i;
			Int32 index;
			index = Array.LastIndexOf(source, search[0]);
			Int32 maxSearch = index;

            if (index == -1 || index < startSearch || pl > (sl - startSearch))
                return -1;

            if ((sl - index) < pl)
                maxSearch = sl - pl;

            while (maxSearch >= startSearch)
            {
                index = Array.LastIndexOf(source, search[0]);
                if (index != -1)
                {
                    if (index < startSearch)
                        return -1;

                    for (i = 1; i < pl; i++)
                    {
                        if (search[i] != source[index + i])
                        {
                            index = -1;
                            break;
                        }
                    }
                    if (index != -1)
                        return index;
                }
            }

            return -1;
        }
		#endregion //LastIndexOf

		#region FirstIndexOf
		private Int32 FirstIndexOf(Byte[] source, Byte[] search)
		{
			return this.FirstIndexOf(source, search, 0);
		}

		/// <summary>
		/// Returns the first position at or after srcOffset where the whole pattern appears, or -1;
		/// a match cut off by the end of source counts as not found. Example: "\r\n\r\n" in
		/// "ab\r\n\r\nc" gives 2.
		/// </summary>
		private Int32 FirstIndexOf(Byte[] source, Byte[] search, Int32 srcOffset)
		{
			// Fast searching for byte pattern in a byte array

			Int32 sl = source.Length;
			Int32 pl = search.Length;
			Int32 i = 1;
			Int32 index;

			index = Array.IndexOf(source, search[0], srcOffset);
			Int32 icopy = index;

			// A one-byte pattern is settled by the IndexOf call alone.
			if (index == -1 || i == pl)
				return icopy;

			for (Int32 j = index + 1; j < sl; j++)
			{
				if (search[i++] != source[j])
				{
					// After a mismatch the search resumes at the next first byte found from the
					// mismatched position; j is set to it so that the loop's increment compares
					// the following byte with search[1].
					index = Array.IndexOf(source, search[0], j);
					if (index == -1)
						return -1;

					i = 1;
					icopy = index;
					j = index;
				}
				else
				{
					if (i == pl)
						return icopy;
				}
			}
			return -1;
		}
		#endregion //FirstIndexOf
		#endregion //Private Methods

		#endregion Methods

		#region IDisposable Members

		/// <summary>
		/// Runs at the end of the module's using block. It only closes the writer's stream; files
		/// on disk are handled by RemoveFile and SaveFile.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Cleanup file writer, because something went wrong
			if (this._fw != null)
			{
				this._fw.Dispose();
			}
		}

		#endregion
	}
}
