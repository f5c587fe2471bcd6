// Stands in for NReco.PdfGenerator (an HTML-to-PDF wrapper around wkhtmltopdf). It runs the
// wkhtmltopdf program found on the PATH (Debian package "wkhtmltopdf") and returns the PDF bytes.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Extra wkhtmltopdf options, passed on the command line as they stand.</summary>
        public string CustomWkHtmlArgs { get; set; }
        /// <summary>Folder of the wkhtmltopdf program; empty means the PATH.</summary>
        public string PdfToolPath { get; set; } = "";
        public string WkHtmlToPdfExeName { get; set; } = "wkhtmltopdf";

        /// <summary>Converts a page (file path or URL) to PDF; a cover page is added when coverHtml is given.</summary>
        public byte[] GeneratePdfFromFile(string htmlFilePath, string coverHtml)
        {
            string coverFile = null;
            try
            {
                string args = (CustomWkHtmlArgs ?? "") + " ";
                if (!string.IsNullOrEmpty(coverHtml))
                {
                    coverFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
                    File.WriteAllText(coverFile, coverHtml);
                    args += "cover \"" + coverFile + "\" ";
                }
                // A path built with backslashes (the service's) is made a path of this system: wkhtmltopdf reads it as a URL otherwise.
                args += "\"" + htmlFilePath.Replace('\\', Path.DirectorySeparatorChar) + "\" -";
                return Run(args);
            }
            finally
            {
                if (coverFile != null) File.Delete(coverFile);
            }
        }

        byte[] Run(string args)
        {
            var psi = new ProcessStartInfo(string.IsNullOrEmpty(PdfToolPath) ? WkHtmlToPdfExeName : Path.Combine(PdfToolPath, WkHtmlToPdfExeName), args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true
            };
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("QT_QPA_PLATFORM")))
                psi.EnvironmentVariables["QT_QPA_PLATFORM"] = "offscreen";
            using (var p = Process.Start(psi))
            using (var ms = new MemoryStream())
            {
                var err = p.StandardError.ReadToEndAsync();
                p.StandardOutput.BaseStream.CopyTo(ms);
                p.WaitForExit();
                if (ms.Length == 0)
                    throw new Exception("Cannot generate PDF: " + err.Result + " (exit code: " + p.ExitCode + ")");
                return ms.ToArray();
            }
        }
    }
}
