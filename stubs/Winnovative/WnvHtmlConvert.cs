// Stand-in for the HTML-to-PDF converter's enumerations (namespace Winnovative.WnvHtmlConvert),
// which the report PDF settings page lists and stores by name. The page sizes are the ones
// wkhtmltopdf takes by the same name. The converter itself
// can't be had; the site's PDF output goes through stubs/NReco.PdfGenerator.
namespace Winnovative.WnvHtmlConvert
{
    public enum PdfStandardSubset { Pdf, PdfA, PdfX, PdfSiqQA, PdfSiqQB }

    public enum RenderImageFormat { Bmp, Gif, Jpeg, Png, Tiff }

    public enum PdfCompressionLevel { NoCompression, Normal, AboveNormal, Best }

    public enum PDFPageOrientation { Portrait, Landscape }

    public enum PdfPageSize { A0, A1, A2, A3, A4, A5, A6, B4, B5, Letter, Legal, Ledger, Tabloid }
}
