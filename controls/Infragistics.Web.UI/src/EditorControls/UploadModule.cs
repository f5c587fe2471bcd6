/*
 * Reads upload posts straight from HttpWorkerRequest during BeginRequest, chunk by chunk, and
 * hands each chunk to a RequestProcessor. OnBeginRequest sorts requests into three kinds: a query
 * containing command=fileSize only records the announced Content-Length, a body over the
 * configured limit is turned into a size-exceeded entry, and anything else is parsed and written
 * out. After processing, the module removes the upload's progress entry, writes a fixed XML reply
 * and ends the response. OnEndRequest covers the case where the host rejected the body before this
 * module read it.
 */
using System;
using System.Web;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Text;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// This is HttpModule, retreiving bytes on the server side when someone uploads
	/// files to the server.
	/// Main features includes:
	/// -MimeType validations of the posted files.
	/// -Error validation and responding the error messages to the client.
	/// -Saves the file directly to target destination.
	/// </summary>
	public class UploadModule : IHttpModule
	{
		private const String C_MARKER = "multipart/form-data; boundary=";
		private const String B_MARKER = "boundary=";
		private const String QUERY_STRING_GET_FILE_SIZE = "command=fileSize";
		private const String QUERY_PARAM_KEY = "key";
		private const String QUERY_PARAM_CONTROLID = "cid";
		/// <summary>
		/// Only requests whose path contains this name are handled; all others pass through
		/// untouched.
		/// </summary>
		private const String UPLOAD_FILE_NAME = "ig_fua34sf345sdf13sdf3454erdsf2345asd3425df5235d54df345.aspx";
		private const Int32 FILE_SIZE_EXCEEDED_CODE_IIS_7 = 404;	// - Page Not Found
		private const Int32 FILE_SIZE_EXCEEDED_SUBCODE_IIS_7 = 13;	// - Content Length Too Large


		#region Methods

		#region IHttpModule Methods

		#region Init
		public void Init(System.Web.HttpApplication context)
		{
			context.BeginRequest += new EventHandler(this.OnBeginRequest);
			context.EndRequest += new EventHandler(this.OnEndRequest);
		}
		#endregion //Init

		#region OnEndRequest

		private void OnEndRequest(object sender, EventArgs e)
		{
			HttpRequest request = HttpContext.Current.Request;
			HttpResponse response = HttpContext.Current.Response;

			String key = request.QueryString[QUERY_PARAM_KEY];
			String controlId = request.QueryString[QUERY_PARAM_CONTROLID];

			// Only POSTs that carry a key are reported; -1 stands for an unknown size, since the
			// body was never read.
			if (request.FilePath.Contains(UPLOAD_FILE_NAME) && request.HttpMethod == "POST" &&
				response.StatusCode == FILE_SIZE_EXCEEDED_CODE_IIS_7 && response.SubStatusCode == FILE_SIZE_EXCEEDED_SUBCODE_IIS_7 &&
				!String.IsNullOrEmpty(key))
			{
				SetFileSizeExceeded(key, -1, controlId);
			}
		}
		#endregion //OnEndRequest

		#region OnBeginRequest

		private void OnBeginRequest(object sender, EventArgs e)
		{
			HttpApplication application = sender as HttpApplication;
			HttpContext context = application.Context;
			HttpRequest request = context.Request;
			HttpWorkerRequest workerRequest = GetWorkerRequest(application.Context);		

			// Chunk size for reads, reduced below when fewer bytes than this remain.
			Int32 bufferSize = UploadSettings.GetBufferSize;

			String boundary;
			String key;
			String controlId;
			String queryString;
			Int64 fileLength;
			Byte[] bytes = null;
			Int32 chunkLength = 0;
			Int32 requestLength = 0;
			Boolean isComplete = false;

			String contentType = workerRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentType);
			// The content type is compared case-insensitively and against the prefix only, so
			// "Multipart/Form-Data; boundary=xyz" qualifies.
			if (contentType != null && String.Compare(contentType, 0, C_MARKER, 0, C_MARKER.Length, true, CultureInfo.InvariantCulture) == 0 &&
				request.FilePath.Contains(UPLOAD_FILE_NAME))
			{
				// Extract parameters from the header
				fileLength = Int64.Parse(workerRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentLength));
				key = request.QueryString[QUERY_PARAM_KEY];
				controlId = request.QueryString[QUERY_PARAM_CONTROLID];
				queryString = workerRequest.GetQueryString();

				// Process the request
				if (IsGetFileSize(queryString))
				{
					// File size should be retrieved
					UploadProgressManager.Instance.AddFileSize(key, fileLength);
					// The size-query request is answered by closing the response; the size stays
					// in the progress manager under key.
					context.Response.Close();
					return;
				}
				else if (fileLength > 0)
				{
					// Actual uploading is in progress, so we should start processing the request
					// Try to verify if the filesize doesn't exceed the filesize limit,
					// that is set in the handler.
					if (fileLength > UploadSettings.GetMaxFileSizeLimit)
					{
						// Current posted file size is larger than the maximum fileSize settings, so we should
						// return the default error.
						SetFileSizeExceeded(key, fileLength, controlId);
						return;
					}

					// Get the boundary
					boundary = contentType.Substring(contentType.IndexOf(B_MARKER) + B_MARKER.Length);
					boundary = "--" + boundary;

					// The using block disposes the processor even when processing stops early,
					// which closes any writer still open.
					using (RequestProcessor rp = new RequestProcessor(Encoding.UTF8, boundary, fileLength, key, controlId))
					{
						if (workerRequest.HasEntityBody())
						{
							// If preloades entity body has been detected, process it.
							if (workerRequest.GetPreloadedEntityBodyLength() > 0)
							{
								// The preloaded bytes are what the host has already read; they
								// count toward requestLength, so the loop reads only the rest.
								bytes = workerRequest.GetPreloadedEntityBody();
								rp.ProcessData(bytes, bytes.Length);
								requestLength = bytes.Length;
							}

							// Loop the current entity body until uploading has been finished.
							// Finish if we reached the end of the posted
							// data, or if the client disconnects or cancels the upload.
							while (requestLength < fileLength &&
								workerRequest.IsClientConnected() &&
								!isComplete &&
								!rp.IsCancelUpload &&
								!rp.IsError &&
								!rp.IsFinished)
							{
								// Example: fileLength 10000, requestLength 9000 and bufferSize
								// 4096 give a 1000-byte read, so reading never goes past the
								// announced length.
								if (requestLength + bufferSize > fileLength)
								{
									// This behavior is needed to prevent the situation when on-the-fly
									// another file is posted, after the previous one is successfully uploaded.
									// Maximum number of bytes that will ever be read is the remaining to the size of the
									// current file that is being posted.
									bufferSize = (Int32)fileLength - requestLength;
								}
								// Chunks.
								bytes = new Byte[bufferSize];
								chunkLength = 0;

								try
								{
									chunkLength = workerRequest.ReadEntityBody(bytes, bufferSize);
								}
								catch (Exception ex)
								{
									Trace.TraceError("Could not process request. Thrown exception: {0}", ex.Message);

									// Something went wrong, so we should cancel the upload
									rp.CancelUpload();
									break;
								}

								// A zero-byte read means the client sent nothing more; isComplete
								// then ends the loop.
								if (chunkLength > 0)
								{
									requestLength += chunkLength;
									rp.ProcessData(bytes, chunkLength);
								}
								else
								{
									isComplete = true;
								}
							}

							// We must send a response after everything is done.
							rp.RemoveFile(!workerRequest.IsClientConnected() || isComplete, !isComplete && rp.FileUploadStatus == UploadStatus.Started);
							context.Response.Write("<root></root>");
							context.Response.StatusCode = 200;
							// Response.End stops the pipeline here, so the page named by
							// UPLOAD_FILE_NAME never runs.
							context.Response.End();
						}
					}
				}
			}
		}
		#endregion //OnBeginRequest
		#endregion
		#endregion //Methods

		#region Private Methods

		#region SetFileSizeExceeded

		/// <summary>
		/// Sets the flag that file size has been exceeded, to be used internally during posting response.
		/// </summary>
		/// <param name="key"></param>
		public void SetFileSizeExceeded(String key, Int64 fileSize, String controlId)
		{
			// Set up the filesize exceeded error type,
			// and create the placehoder, if it doesn't exist,
			// because the client is always waiting	for response, which is
			// generated on server's MaxFileSize
			UploadProgressManager.Instance.SetFileSizeExceeded(key, String.Empty, fileSize, controlId);

			// We should remove the upload informations if they exist
			// because the posting has already gone.
			UploadProgressManager.Instance.RemoveUploadInfo(key, false, false);
		}
		#endregion //SetFileSizeExceeded

		#region IsGetFileSize

		/// <summary>
		/// Returns whether the current posted	 request actually ask for a filesize.
		/// It is used to determine whether we probably need to return the MaxFilesize error
		/// or we should return progess for the file uploaded so far.
		/// </summary>
		/// <param name="qs"></param>
		/// <returns></returns>
		private Boolean IsGetFileSize(String qs)
		{
			// A plain substring test, so command=fileSize anywhere in the query matches, even
			// inside another parameter's value.
			if (!qs.Contains(QUERY_STRING_GET_FILE_SIZE))
				return false;

			return true;
		}
		#endregion //IsGetFileSize

		#region GetWorkerRequest

		private HttpWorkerRequest GetWorkerRequest(System.Web.HttpContext context)
		{
			IServiceProvider provider = System.Web.HttpContext.Current;
			// The worker request gives access to the raw entity body that OnBeginRequest reads in
			// chunks.
			return (HttpWorkerRequest)provider.GetService(typeof(HttpWorkerRequest));
		} 
		#endregion //GetWorkerRequest

		#endregion //Private Methods


		#region IDisposable Members
		/// <summary>
		/// Disposes the module.
		/// </summary>
		public void Dispose()
		{
		} 
		#endregion //IDisposable Members
	}
}
