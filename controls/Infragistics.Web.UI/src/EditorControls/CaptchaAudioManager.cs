using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Utility class to merge .wav files to a merged wav file
    /// </summary>
    public class CaptchaAudioManager
    {
        // each letter is read at a sample rate of 8k
        private const Int16 CHANNELS = 1;
        /// <summary>
        /// Must match the clips being merged; the header is written from these constants and does
        /// not read any clip's own format.
        /// </summary>
        private const Int16 BITS_PER_SAMPLE = 16;
        private const Int32 RATE = 8000;

        /// <summary>
        /// Merges the supplied wav files to a merged one
        /// </summary>
        /// <param name="audioFiles">The audio files.</param>
        /// <returns></returns>
        public byte[] MergeFiles( IList<byte[]> audioFiles )
        {
            Int32 length = 0;
            Int32 dataLength = 0;
            Int32 rawLength;
            Int32 rawDataLength;
            // First pass: total up the sizes so the output array can be allocated in one go.
            foreach ( byte[] ar in audioFiles )
            {
                rawLength = 0;
                rawDataLength = 0;

                this.ExtractDataLength( ar, out rawLength, out rawDataLength );
                dataLength += rawDataLength;
                // With one clip, the whole input length is used; with several, each clip adds its
                // length less 8. For example, two clips of 1044 bytes give length 2072 and
                // dataLength 2000.
                length += audioFiles.Count > 1 ? rawLength : ar.Length;
            }

            // The RIFF size field counts the bytes after its own 8: the remaining 36 header bytes
            // plus the data, so two 1044-byte clips give a 2044-byte array.
            length = 36 + dataLength;
            byte[] merged = new byte[ length + 8 ];
            using ( MemoryStream msMerged = new MemoryStream( merged ) )
            {
                // generate header for a wav file with the length we merged
                this.GenerateHeader( msMerged, length, dataLength );

                foreach ( byte[] bArr in audioFiles )
                {
                    // strip the header off 
                    MemoryStream msRaw = new MemoryStream( bArr );
                    // Every clip is assumed to have a plain 44-byte header; anything shorter gives
                    // a negative array size.
                    byte[] raw = new byte[ msRaw.Length - 44 ];
                    // Only the sample bytes after the header are copied into the merged stream.
                    msRaw.Position = 44;
                    msRaw.Read( raw, 0, raw.Length );
                    msRaw.Close();
                    msMerged.Write( raw, 0, raw.Length );
                }

                msMerged.Close();
                return merged;
            }
        }

        private void ExtractDataLength( byte[] wav, out Int32 length, out Int32 dataLength )
        {
            MemoryStream ms = new MemoryStream( wav );
            BinaryReader br = new BinaryReader( ms );
            // The data size is taken from the byte length, not from the clip's own header fields.
            dataLength = (Int32)ms.Length - 44;
            // minus the first 8 bytes of the RIFF header
            length = (Int32)ms.Length - 8;
            br.Close();
            ms.Close();
        }

        /// <summary>
        /// Writes the standard 44-byte PCM WAV header; every format field comes from the constants,
        /// not from the input clips.
        /// </summary>
        private void GenerateHeader( MemoryStream ms, Int32 length, Int32 dataLength )
        {
            BinaryWriter bw = new BinaryWriter( ms );
            bw.Write( new char[] { 'R', 'I', 'F', 'F' } );
            bw.Write( length );
            bw.Write( new char[] { 'W', 'A', 'V', 'E' } );
            bw.Write( new char[] { 'f', 'm', 't', ' ' } );
            bw.Write( (Int32)16 );
            // audio format
            bw.Write( (Int16)1 );
            // number of channels
            bw.Write( (Int16)CHANNELS );
            // sample rate
            bw.Write( (Int32)RATE );
            // bytes per second
            bw.Write( (Int32)16000 );
            // nBlockAlign
            bw.Write( (Int16)( BITS_PER_SAMPLE / 8 ) );
            // bits per sample
            bw.Write( (Int16)BITS_PER_SAMPLE );
            // The data chunk header comes last, followed by its size; together this makes a
            // 44-byte header, matching the offset stripped from each clip.
            bw.Write( new char[] { 'd', 'a', 't', 'a' } );
            // this is the data length
            bw.Write( dataLength );
        }
    }
}
