/*
 * Keeps one process-wide record of file uploads in progress, keyed by a string supplied with each
 * upload, and raises per-control starting, finishing and finished events around each upload.
 * Upload code creates an entry with UploadNewFile, which runs the starting handlers and may cancel
 * the upload. SetFinishingFile lets finishing handlers veto, and RemoveUploadInfo runs the
 * finished handlers and drops the entry either at once or 25 seconds later. Meanwhile, status
 * requests read the same entries through CommandGetStatus and CommandGetFileSize, which return
 * JSON strings, and CancelUpload marks an entry cancelled. Sizes registered with AddFileSize live
 * in a second map and expire on their own timer.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Timers;
using System.Web.Script.Serialization;
using System.Collections;

namespace Infragistics.Web.UI.EditorControls
{
    public class UploadProgressManager
    {
        private const int PENDING_FILESIZE_CHECKERS_LIMIT = 1;
        /// <summary>
        /// Milliseconds (25 s) that a size registered through AddFileSize stays readable before its
        /// one-shot timer removes it.
        /// </summary>
        private const int TIMER_DELAY_REMOVING_FILESIZE = 25000;
        /// <summary>
        /// Milliseconds (25 s) that an entry stays in the upload map after RemoveUploadInfo when
        /// immediate removal is not asked for, so pollers can still read its final status.
        /// </summary>
        private const int TIMER_DELAY_REMOVING_UPLOADINFO = 25000;

        /// <summary>
        /// Marked volatile so the unlocked first check in Instance reads a fully published object
        /// without taking the lock on every access.
        /// </summary>
        private static volatile UploadProgressManager instance;
        
        /// <summary>
        /// Upload entries by key, reached by every request thread through the single instance.
        /// </summary>
        private SafeDictionary<string, UploadInfo> _dictFiles = new SafeDictionary<string, UploadInfo>();
        private SafeDictionary<string, Int64> _dictFileSizes = new SafeDictionary<string, Int64>();

        /// <summary>
        /// Handlers are stored per control id, so an upload only reaches the handlers registered
        /// under the ControlId its UploadInfo carries; these three maps are plain Dictionary
        /// instances.
        /// </summary>
        private Dictionary<string, EventHandler<UploadStartingEventArgs>> _dictEventHandlersStartingUpload
            = new Dictionary<string, EventHandler<UploadStartingEventArgs>>();
        private Dictionary<string, EventHandler<UploadFinishingEventArgs>> _dictEventHandlersFinishingUpload
            = new Dictionary<string, EventHandler<UploadFinishingEventArgs>>();
        private Dictionary<string, EventHandler<UploadFinishedEventArgs>> _dictEventHandlersFinishedUpload
            = new Dictionary<string, EventHandler<UploadFinishedEventArgs>>();

        /// <summary>
        /// Private, so the only instance is the one created inside Instance.
        /// </summary>
        private UploadProgressManager() { }

        public static UploadProgressManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops a thread that waited on the lock from creating a second
                // instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new UploadProgressManager();
                        }
                    }
                }
                return instance;
            }
        }

        internal UploadInfo UploadNewFile(string fileName, string tmpFileName, string folderPath, long fileSize, 
            long currentlyUploadedBytes, string key, string controlId, string mimeType, RequestProcessor rp)
        {
            // If the key already has an entry, this returns null without touching that entry or
            // firing events, so callers must treat null as "not started by this call".
            UploadInfo tmpUploadInfo = GetUploadedFileByKey(key);

            if (tmpUploadInfo != null) { return null; }

            tmpUploadInfo = new UploadInfo(fileName, fileSize, currentlyUploadedBytes, controlId);
            tmpUploadInfo.FolderPath = folderPath;
            tmpUploadInfo.FileStatus = UploadStatus.Started;
            tmpUploadInfo.TemporaryFileName = tmpFileName;
            tmpUploadInfo.MimeType = mimeType;

            // The entry is added before the starting handlers run, so a status poll made during a
            // handler already finds it, and the request processor is attached before any handler
            // can cancel.
            AddDictFiles(key, tmpUploadInfo);
            tmpUploadInfo.SetRequestProcessor(rp);
            OnUploadStarted(tmpUploadInfo);

            return tmpUploadInfo;
        }

        internal void SetError(FileError error, string key)
        {
            UploadInfo tmpUploadInfo = GetUploadedFileByKey(key);

            // An unknown or empty key is ignored.
            if (tmpUploadInfo == null) { return; }

            tmpUploadInfo.Error = error;
        }

        public bool SetFinishingFile(UploadInfo upf)
        {
            
            // True only when a finishing handler set Cancel; with no handler registered for the
            // control it is false.
            bool isCancelledFromClient = OnUploadFinishing(upf);
            
            return isCancelledFromClient;
        }

        public UploadInfo GetUploadedFileByKey(string key)
        {
            UploadInfo uploadedFileInfo = null;
            
            // TryGetValue leaves the out value at null when the key is missing, and an empty or
            // null key returns null without asking the dictionary.
            if(!String.IsNullOrEmpty(key) && _dictFiles.TryGetValue(key, out uploadedFileInfo)) { }

            return uploadedFileInfo;
        }

        public void RemoveUploadInfo(string key, bool IsCancelledByClient, bool isToRemoveWithoutDelay)
        {
            UploadInfo upload = GetUploadedFileByKey(key);
            
            if (upload != null)
            {
                // Status rule: a client cancel wins; otherwise immediate removal is recorded as
                // FileSizeExceeded; otherwise the status set earlier is kept.
                if (IsCancelledByClient)
                {
                    upload.FileStatus = UploadStatus.CancelledByClientConnection;
                }
                else if (isToRemoveWithoutDelay)
                {
                    upload.FileStatus = UploadStatus.FileSizeExceeded;
                }

                // Finished handlers run while the entry is still in the map, before either removal
                // path.
                OnUploadFinished(upload);
                
                if (isToRemoveWithoutDelay)
                {
                    DeleteDictFile(key);
                }
                else
                {
                    // One-shot System.Timers.Timer (AutoReset false) that fires once on a
                    // thread-pool thread; the lambda captures the timer so the callback can
                    // dispose it. Until it fires, UploadNewFile with the same key returns null.
                    Timer timer = new Timer(TIMER_DELAY_REMOVING_UPLOADINFO);
                    timer.Elapsed += (d, e) => { RemoveFileFromDictionaryWithDelay(timer, key); };
                    timer.AutoReset = false;
                    timer.Start();
                }
            }
        }

        private void RemoveFileFromDictionaryWithDelay(Timer timer, string key)
        {
            DeleteDictFile(key);
            timer.Dispose();
        }

        private bool AddDictFiles(string fileKey, UploadInfo uploadInfo)
        {
            bool isAdded = false;

            try
            {
                // The exception is traced and reported as false instead of being passed to the
                // caller.
                isAdded = _dictFiles.CheckAndAdd(fileKey, uploadInfo);
            }catch(Exception ex)
            {
                TrackError("Error thrown in AddDictFiles while trying to add file. ", ex);
            }
            return isAdded;
        }

        private bool DeleteDictFile(string key)
        {
            bool isRemoved = false;
            isRemoved = _dictFiles.Remove(key);
            return isRemoved;
        }

        private bool AddDictFileSizes(string fileKey, long fileSize)
        {
            bool isAdded = false;

            try
            {
                // Same pattern as AddDictFiles: an exception is traced and becomes false.
                isAdded = _dictFileSizes.CheckAndAdd(fileKey, fileSize);
            }
            catch (Exception ex)
            {
                TrackError("Error thrown in AddDictFileSizes while trying to add file. ", ex);
            }
            return isAdded;
        }

        private bool DeleteDictFileSizes(string key)
        {
            bool isRemoved = false;
            isRemoved = _dictFileSizes.Remove(key);
            return isRemoved;
        }

        /// <summary>
        /// Builds a Hashtable with the keys serverMessage, status, size, bytesUploaded and error,
        /// and serializes it. For an unknown key, such as a poll that arrives before UploadNewFile,
        /// it reports NotStarted, KeyFileNotFound, size 0, 0 bytes and an empty message.
        /// </summary>
        public string CommandGetStatus(string key)
        {
            int status = 0;
            long uploadedBytes = 0;
            Int64 size = 0;
            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            Hashtable serializableFileStatus = new Hashtable();
            FileError error;
            string serverMessage = string.Empty;

            UploadInfo upload = GetUploadedFileByKey(key);

            if (upload == null)
            {
                status = (int)UploadStatus.NotStarted;
                error = FileError.KeyFileNotFound;
            }
            else
            {
                size = upload.FileSize;
                status = (int)upload.FileStatus;
                uploadedBytes = upload.UploadedBytes;
                error = upload.Error;
                serverMessage = upload.ServerMessage;
            }

            serializableFileStatus["serverMessage"] = serverMessage;
            // Status is cast to int so the client receives the enum's number.
            serializableFileStatus["status"] = status;
            serializableFileStatus["size"] = size;
            serializableFileStatus["bytesUploaded"] = uploadedBytes;
            serializableFileStatus["error"] = error;

            return Serializer.Serialize(serializableFileStatus);
        }

        public string CommandGetFileSize(string key)
        {
            // An unregistered, expired or empty key gives {"fileSize":0}.
            long fileSize = 0;
            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            Hashtable serializableSize = new Hashtable() ;

            fileSize = GetFileSize(key);

            serializableSize["fileSize"] = fileSize ;

            return Serializer.Serialize(serializableSize);
        }

        public void CancelUpload(string key)
        {
            UploadInfo upload = GetUploadedFileByKey(key);

            if (upload == null) { return; }
            // The status is set before UploadInfo.CancelUpload is called, and unknown keys are
            // ignored.
            upload.FileStatus = UploadStatus.CancelledByClientCommand;
            upload.CancelUpload();
        }

        internal void AddFileSize(string key, Int64 fileSize)
        {
            // The expiry timer starts only when AddDictFileSizes returns true; when it returns
            // false, including after a traced exception, no timer is created.
            if (!AddDictFileSizes(key, fileSize)) { return; }

            Timer timer = new Timer(TIMER_DELAY_REMOVING_FILESIZE);
            timer.Elapsed += (d, e) => { RemoveUnusedFileSizeInstances(timer, key); };
            timer.AutoReset = false;
            timer.Start();
        }

        internal void SetFileSizeExceeded(string key, string fileName, long fileSize, string controlId)
        {
            UploadInfo tmpUploadInfo = GetUploadedFileByKey(key);
            
            // Nothing happens if the key already has an entry. The new entry records 0 bytes
            // uploaded, has no temporary file or folder, and fires no starting event.
            if (tmpUploadInfo != null) { return; }

            tmpUploadInfo = new UploadInfo(fileName, fileSize, 0, controlId);
            tmpUploadInfo.FileStatus = UploadStatus.FileSizeExceeded;
            tmpUploadInfo.Error = FileError.FileSizeExceeded;

            AddDictFiles(key, tmpUploadInfo);
        }

        private Int64 GetFileSize(string key)
        {
            Int64 size = 0;
            
            // Same lookup pattern as GetUploadedFileByKey, with 0 as the default.
            if (!String.IsNullOrEmpty(key) && _dictFileSizes.TryGetValue(key, out size)) { }
            
            return size;
        }

        private void RemoveUnusedFileSizeInstances(Timer timer, string key)
        {
            DeleteDictFileSizes(key);
            timer.Dispose();
        }
        
        private void OnUploadStarted(UploadInfo uploadInfo)
        {
            // Nothing happens when the control has no handler.
            EventHandler<UploadStartingEventArgs> eventHandler = GetStartingUploadEventHandler(uploadInfo.ControlId);

            if (eventHandler != null)
            {
                UploadStartingEventArgs arg = new UploadStartingEventArgs(uploadInfo);

                try
                {
                    // A multicast delegate stops at the first handler that throws, so later
                    // handlers are skipped; the exception is only traced.
                    eventHandler(this, arg);
                }
                catch (Exception ex)
                {
                    TrackError("Exception thrown in OnUploadStarted. ", ex);
                }

                // Cancel is read even after a handler threw, so a Cancel set before the throw
                // still applies. A cancel sets the error, message, flag and status, then asks the
                // UploadInfo to cancel.
                if (arg.Cancel)
                {
                    uploadInfo.Error = FileError.ServerSideCancel;
                    uploadInfo.ServerMessage = arg.ServerMessage;
                    uploadInfo.IsServerSideCancelled = true;
                    uploadInfo.FileStatus = UploadStatus.CancelledByEvent;
                    uploadInfo.CancelUpload();
                }
            }
        }

        private bool OnUploadFinishing(UploadInfo uploadInfo)
        {
            bool isCancel = false;
            EventHandler<UploadFinishingEventArgs> eventHandler = GetFinishingUploadEventHandler(uploadInfo.ControlId);

            if (eventHandler != null)
            {
                UploadFinishingEventArgs arg = new UploadFinishingEventArgs(uploadInfo);

                try
                {
                    eventHandler(this, arg);
                }
                catch (Exception ex)
                {
                    TrackError("Exception thrown in OnUploadFinishing - calling event handler. ", ex);
                }

                // As with starting, a Cancel set before a handler threw still counts.
                if (arg.Cancel)
                {
                    isCancel = true;
                }
            }
            
            return isCancel;
        }

        private void OnUploadFinished(UploadInfo uploadInfo)
        {
            EventHandler<UploadFinishedEventArgs> eventHandler = GetFinishedUploadEventHandler(uploadInfo.ControlId);

            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, new UploadFinishedEventArgs(uploadInfo));
                }
                catch (Exception ex)
                {
                    TrackError("Exception thrown in OnUploadFinished - calling event handler. ", ex);
                }
            }
        }

        public void AddStartingUploadEventHandler(string controlId, EventHandler<UploadStartingEventArgs> eventHandler)
        {
            // The first registration for a control stores the delegate, and later ones chain onto
            // it with +=. A null controlId makes the Dictionary throw ArgumentNullException.
            if (!_dictEventHandlersStartingUpload.ContainsKey(controlId))
            {
                _dictEventHandlersStartingUpload.Add(controlId, eventHandler);
            }
            else
            {
                _dictEventHandlersStartingUpload[controlId] += eventHandler;
            }
        }

        public void RemoveStartingUploadEventHandler(string controlId, EventHandler<UploadStartingEventArgs> eventHandler)
        {
            if (_dictEventHandlersStartingUpload.ContainsKey(controlId))
            {
                // Removing the last handler leaves the key mapped to null; the getter returns that
                // null and the On methods treat it as no handler.
                _dictEventHandlersStartingUpload[controlId] -= eventHandler;
            }
        }

        private EventHandler<UploadStartingEventArgs> GetStartingUploadEventHandler(string controlId)
        {
            // Returns null for a control with no entry.
            if (_dictEventHandlersStartingUpload.ContainsKey(controlId))
            {
                return _dictEventHandlersStartingUpload[controlId];
            }

            return null;
        }

        public void AddFinishingUploadEventHandler(string controlId, EventHandler<UploadFinishingEventArgs> eventHandler)
        {
            if (!_dictEventHandlersFinishingUpload.ContainsKey(controlId))
            {
                _dictEventHandlersFinishingUpload.Add(controlId, eventHandler);
            }
            else
            {
                _dictEventHandlersFinishingUpload[controlId] += eventHandler;
            }
        }

        public void RemoveFinishingUploadEventHandler(string controlId, EventHandler<UploadFinishingEventArgs> eventHandler)
        {
            if (_dictEventHandlersFinishingUpload.ContainsKey(controlId))
            {
                _dictEventHandlersFinishingUpload[controlId] -= eventHandler;
            }
        }

        private EventHandler<UploadFinishingEventArgs> GetFinishingUploadEventHandler(string controlId)
        {
            if (_dictEventHandlersFinishingUpload.ContainsKey(controlId))
            {
                return _dictEventHandlersFinishingUpload[controlId];
            }

            return null;
        }

        public void AddFinishedUploadEventHandler(string controlId, EventHandler<UploadFinishedEventArgs> eventHandler)
        {
            if (!_dictEventHandlersFinishedUpload.ContainsKey(controlId))
            {
                _dictEventHandlersFinishedUpload.Add(controlId, eventHandler);
            }
            else
            {
                _dictEventHandlersFinishedUpload[controlId] += eventHandler;
            }
        }

        public void RemoveFinishedUploadEventHandler(string controlId, EventHandler<UploadFinishedEventArgs> eventHandler)
        {
            if (_dictEventHandlersFinishedUpload.ContainsKey(controlId))
            {
                _dictEventHandlersFinishedUpload[controlId] -= eventHandler;
            }
        }

        private EventHandler<UploadFinishedEventArgs> GetFinishedUploadEventHandler(string controlId)
        {
            if (_dictEventHandlersFinishedUpload.ContainsKey(controlId))
            {
                return _dictEventHandlersFinishedUpload[controlId];
            }

            return null;
        }

        /// <summary>
        /// Lock object for Instance, set by a static initializer before Instance first reads it.
        /// </summary>
        private static object syncRoot = new Object();

        private void TrackError(string error, params object[] args)
        {
            // The error string is used as the format string for args.
            System.Diagnostics.Trace.TraceError(error, args);
        }

        private void TrackError(string error, Exception ex)
        {
            // Only the exception's Message is traced, not its stack trace or inner exceptions.
            System.Diagnostics.Trace.TraceError(String.Format("{0}. Exception message: {1}. ", error, ex.Message));
        }
    }
}
