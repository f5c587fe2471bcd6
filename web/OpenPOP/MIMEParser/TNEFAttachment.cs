/*
 * Holds one attachment's file name, subject, content bytes and length as settable properties, with
 * no logic of its own.
 */
namespace OpenPOP.MIMEParser
{
    public class TNEFAttachment
    {
        /// <summary>
        /// Defaults to 0, while _fileContent starts null and both strings start empty.
        /// </summary>
        private long _fileLength;
        private byte[] _fileContent;
        private string _fileName = "";

        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }

        private string _subject = "";
        /// <summary>
        /// Stored on its own and never worked out from FileContent, so callers must set both for
        /// them to agree.
        /// </summary>
        public long FileLength
        {
            get
            {
                return _fileLength;
            }
            set
            {
                _fileLength = value;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        public byte[] FileContent
        {
            get
            {
                return _fileContent;
            }
            set
            {
                _fileContent = value;
            }
        }

        public TNEFAttachment()
        {
        }

        /// <summary>
        /// The finalizer only drops the reference to the content array; it frees nothing else.
        /// </summary>
        ~TNEFAttachment()
        {
            _fileContent = null;
        }
    }
}
