/*
 * Streams one report to the browser as a PDF download. After the login check and, for users other
 * than Admin, the report's restricted-access check, the page reads the report's XML definition. It
 * derives the URL of the ReportPdf page from its own request URL. NReco's HtmlToPdfConverter
 * renders that page using wkhtmltopdf command-line options built from the XML's pdf element. The
 * resulting bytes are written straight to the response as an attachment named after the report,
 * and the response is ended; header and footer texts pass through strRpl so date and time
 * placeholders show the moment of export.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Data.SqlClient;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using Infragistics.WebUI.Shared;

using NReco.PdfGenerator;


public partial class ReportExpPdf : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            //パラメーター取得
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["grid"] = LayUtil.GetQueryString(Request, "grid");
            string strId = ViewState["sys_report_id"].ToString();

            //数値チェック
            if (!LayUtil.IsNumeric(strId))
            {
                // A non-numeric id ends the response before any database access.
                Response.End();
            }
            else
            {
                //アクセス権のチェック
                if (Session["User"].ToString() != "Admin")
                {
                    // For users other than Admin, a report marked restricted ends the response
                    // unless ReportingDA.UserAllowed admits the current user.
                    DataRow drReports = ReportingDA.GetReportInfo(strId).Tables[0].Rows[0];
                    //制限あり参照の場合
                    if (drReports["sys_report_resaccess"].ToString() == "true")
                    {
                        //閲覧不可の場合
                        if (ReportingDA.UserAllowed(drReports["sys_report_id"].ToString(), Session["User"].ToString()) == false)
                        {
                            Response.End();
                            return;
                        }
                    }
                }
                // The filter values asked when the report ran (ReportRun keeps them in the session) go to the report page too.
                string strSetting = LayUtil.GetQueryString(Request, "filterSetting");
                // Application state is shared by all sessions, so a page requested without this
                // user's session can still read the value under the same key. An empty
                // filterSetting copies nothing.
                if (strSetting != "") Application[strSetting] = Session[strSetting];
                ExportPdf(strId);
            }
        }
    }

    #region PDF出力
    //--------------------------------------------
    //目的：PDF出力
    //--------------------------------------------
    public void ExportPdf(string strReportId)
    {
        //（Rsc帳票 Version.2）
        XmlDocument objXmlMode = ReportingDA.LoadReportXml(strReportId);
        // GetElementsByTagName returns an empty list when the XML has no pdf element, and its
        // indexer then gives null, which SetPDFArguments answers with fixed defaults.
        XmlElement objNodePDF = (XmlElement)objXmlMode.DocumentElement.GetElementsByTagName("pdf")[0];

        //URL生成
        string strUrl = Request.Url.OriginalString.ToLower().Replace(@"reportexppdf", @"ReportPdf");

        //Download file name
        string strFile = LayUtil.RplTm(Application, objXmlMode.DocumentElement.GetAttribute("name")) + ".pdf";

        //PDFデータ初期化
        byte[] checkSum = null;

        //PDF出力の引数
        string strOption = SetPDFArguments(objNodePDF);


        //コンバータ初期化
        var htmlToPdf = new HtmlToPdfConverter();
        // The whole option string is handed to wkhtmltopdf as extra arguments.
        htmlToPdf.CustomWkHtmlArgs = strOption;
        // The converter requests strUrl itself and returns the finished PDF as a byte array, whose
        // length also fills the size parameter of the download header.
        checkSum = htmlToPdf.GeneratePdfFromFile(strUrl, null);


        //Response生成
        HttpResponse objResponse = HttpContext.Current.Response;

        //バッファクリア
        objResponse.Clear();

        //ContentType 宣言
        objResponse.AddHeader("Content-Type", "application/pdf");

        //宣言
        objResponse.AddHeader("Content-Disposition", "attachment; filename=\"" + strFile + "\"; size=" + checkSum.Length.ToString());

        //出力バッファを応答先に送る
        objResponse.Flush();
        //オブジェクトをOutputStreamに格納し、ダウンロードに備える
        //出力先ファイルの出力ストリーム作成
        objResponse.BinaryWrite(checkSum);
        //出力バッファを応答先に送る
        objResponse.Flush();
        //バッファ内のデータ出力を完了
        objResponse.End();
    }

    //--------------------------------------------
    //目的：WKHTMLTOPDF.EXEの引数作成
    //--------------------------------------------
    public string SetPDFArguments(XmlElement node)
    {
        //2020/2 pdf出力引数の覚え書き＞
        //　・文字列は引数に対して（引数文字, 　半角スペース　,文字列, 　半角スペース　）のそれぞれ囲みは半角スペースが必要

        //引数文字列
        StringBuilder sb = new StringBuilder();

        //静粛モード
        sb.Append("-q  ");

        // A null node means the report XML has no pdf element. In that case a fixed layout is
        // used: A4 portrait, zero margins, a footer with page numbers and a line, and no header.
        if (node == null)
        {
            //標準出力

            #region "PDF@ATTRユーザポリシーが未作成に対する暫定処置"

            //フッター文字サイズ
            sb.Append("--footer-font-size");
            // Each value carries its own surrounding spaces so option and value stay separate
            // tokens once everything is concatenated.
            sb.Append(" 8 ");

            //フッターテキスト印刷
            sb.Append("--footer-right");
            // [page] and [toPage] are wkhtmltopdf placeholders replaced by the current page number
            // and the total page count.
            sb.Append(" [page]/[toPage]  ");

            //フッター印刷に線を印刷
            sb.Append("--footer-line ");

            //ブックマーク数
            sb.Append("--outline-depth");
            sb.Append(" 0 ");

            //Javascript有効化
            sb.Append("--enable-javascript  ");

            //遅いスクリプトで停止しない
            sb.Append("--no-stop-slow-scripts  ");

            //Javascript実行待ち時間（ms）
            sb.Append("--javascript-delay");
            // wkhtmltopdf waits 3500 ms for the page's scripts before rendering, and
            // --no-stop-slow-scripts keeps long scripts from being aborted.
            sb.Append(" 3500  ");

            //ページサイズ
            sb.Append("--page-size");
            sb.Append(" A4  ");

            //マージン下
            sb.Append("--margin-bottom ");
            sb.Append(" 0mm ");

            //マージン左
            sb.Append("--margin-left ");
            sb.Append(" 0mm ");

            //マージン右
            sb.Append("--margin-right ");
            sb.Append(" 0mm ");

            //マージン上
            sb.Append("--margin-top ");
            sb.Append(" 0mm ");

            //ページ向き
            sb.Append("--orientation ");
            sb.Append(" Portrait ");

            #endregion
        }
        else
        {
            //XMLのソースから、引数に利用するパラメータを抽出

            //ブックマーク数
            sb.Append("--outline-depth");
            // Traced example: with PageFormat "Letter" and no PageOrientation, the string so far
            // reads "-q  --outline-depth 0  --page-size Letter --orientation  Portrait ".
            sb.Append(" 0  ");

            //ページサイズ
            string strUserSetting = node.GetAttribute("PageFormat");
            // An empty PageFormat falls back to A4; any non-empty value is passed exactly as
            // written.
            if (strUserSetting != "")
            {
                sb.Append("--page-size");
                sb.Append(string.Format(" {0} ", strUserSetting));
            }
            else
            {
                sb.Append("--page-size");
                sb.Append(" A4  ");
            }

            //ページ向き
            strUserSetting = node.GetAttribute("PageOrientation");
            // An empty PageOrientation gives Portrait.
            if (strUserSetting != "")
            {
                sb.Append("--orientation ");
                sb.Append(string.Format(" {0} ", strUserSetting));
            }
            else
            {
                sb.Append("--orientation ");
                sb.Append(" Portrait ");
            }

            //マージン左
            string strMTS = node.GetAttribute("Margin_Left").Trim();
            // Margins are trimmed and used in millimetres only when LayUtil.IsNumeric accepts
            // them. For example, Margin_Left " 10 " gives " 10mm ", while "" or "1cm" gives 0mm.
            if (LayUtil.IsNumeric(strMTS) == true)
            {
                sb.Append("--margin-left ");
                sb.Append(string.Format(" {0}mm ", strMTS));
            }
            else
            {
                sb.Append("--margin-left ");
                sb.Append(" 0mm ");
            }

            //マージン右
            strMTS = node.GetAttribute("Margin_Right").Trim();
            if (LayUtil.IsNumeric(strMTS) == true)
            {
                sb.Append("--margin-right ");
                sb.Append(string.Format(" {0}mm ", strMTS));
            }
            else
            {
                sb.Append("--margin-right ");
                sb.Append(" 0mm ");
            }

            //マージン上
            strMTS = node.GetAttribute("Margin_Top").Trim();
            if (LayUtil.IsNumeric(strMTS) == true)
            {
                sb.Append("--margin-top ");
                sb.Append(string.Format(" {0}mm ", strMTS));
            }
            else
            {
                sb.Append("--margin-top ");
                sb.Append(" 0mm ");
            }

            //マージン下
            strMTS = node.GetAttribute("Margin_Bottom").Trim();
            if (LayUtil.IsNumeric(strMTS) == true)
            {
                sb.Append("--margin-bottom ");
                sb.Append(string.Format(" {0}mm ", strMTS));
            }
            else
            {
                sb.Append("--margin-bottom ");
                sb.Append(" 0mm ");
            }

            //---★PDF文書 ヘッダ領域の設定----------
            if (node.GetAttribute("ShowHeader") == "true")
            {
                //ａｔｔｒ．pdf_ヘッダーフォント名
                strUserSetting = node.GetAttribute("HeaderTitleFont");
                // The header font falls back to Application["appfont"] when HeaderTitleFont is
                // empty. The name is wrapped in double quotes so a font name with spaces stays one
                // argument.
                if (strUserSetting != "")
                {
                    sb.Append("--header-font-name ");
                    sb.Append(string.Format(" \"{0}\" ", strUserSetting));
                }
                else
                {
                    sb.Append("--header-font-name ");
                    sb.Append(string.Format(" \"{0}\" ", Application["appfont"].ToString()));
                }

                //ａｔｔｒ．pdf_ヘッダーフォントサイズ
                strUserSetting = node.GetAttribute("HeaderTitleFontSize");
                // A non-numeric or missing HeaderTitleFontSize falls back to 18.
                if (LayUtil.IsNumeric(strUserSetting) == true)
                {
                    sb.Append("--header-font-size ");
                    sb.Append(string.Format(" {0} ", strUserSetting));
                }
                else
                {
                    sb.Append("--header-font-size ");
                    sb.Append(string.Format(" {0} ", 18));
                }

                //ａｔｔｒ．pdf_HeaderTitleAlign
                strUserSetting = node.GetAttribute("HeaderTitleAlign");
                // The alignment picks which header slot receives the text: "justify" maps to
                // center, and any other or missing value maps to left. The text passes through
                // strRpl in every case.
                switch (strUserSetting)
                {
                    case "left":
                        //ａｔｔｒ．pdfheader_text 左寄せ
                        sb.Append("--header-left ");
                        sb.Append(string.Format(" \"{0}\" ", strRpl(node.GetAttribute("HeaderText"))));
                        break;
                    case "center":
                    case "justify"://位置調整なし
                        //ａｔｔｒ．pdfheader_text 中央寄せ
                        sb.Append("--header-center ");
                        sb.Append(string.Format(" \"{0}\" ", strRpl(node.GetAttribute("HeaderText"))));
                        break;
                    case "right":
                        //ａｔｔｒ．pdfheader_text 右寄せ
                        sb.Append("--header-right ");
                        sb.Append(string.Format(" \"{0}\" ", strRpl(node.GetAttribute("HeaderText"))));
                        break;
                    default://Ｌｅｆｔ＝既定値
                        //ａｔｔｒ．pdfheader_text 左寄せ
                        sb.Append("--header-left ");
                        sb.Append(string.Format(" \"{0}\" ", strRpl(node.GetAttribute("HeaderText"))));
                        break;
                }

                //ヘッダーに線を印刷
                if (node.GetAttribute("DrawHeaderLine") == "true")
                {
                    sb.Append("--header-line ");
                }
            }

            //---★PDF文書 フッター領域の設定----------
            if (node.GetAttribute("ShowFooter") == "true")
            {
                //フッターに表示するテキスト
                sb.Append("--footer-left ");
                // Footer text always goes in the left slot, after strRpl replaces its
                // placeholders.
                sb.Append(string.Format(" \"{0}\" ", strRpl(node.GetAttribute("FooterText"))));

                //フッター文字列フォント
                strUserSetting = node.GetAttribute("FooterTextFont");
                if (strUserSetting != "")
                {
                    sb.Append("--footer-font-name ");
                    sb.Append(string.Format(" \"{0}\" ", strUserSetting));
                }
                else
                {
                    sb.Append("--footer-font-name ");
                    sb.Append(string.Format(" \"{0}\" ", Application["appfont"].ToString()));
                }

                //フッター文字サイズ
                strUserSetting = node.GetAttribute("FooterTextFontSize");
                // A non-numeric or missing FooterTextFontSize falls back to 8.
                if (LayUtil.IsNumeric(strUserSetting) == true)
                {
                    sb.Append("--footer-font-size ");
                    sb.Append(string.Format(" {0} ", strUserSetting));
                }
                else
                {
                    sb.Append("--footer-font-size ");
                    sb.Append(string.Format(" {0} ", 8));
                }

                //ページ番号表示設定
                if (node.GetAttribute("ShowPageNumber") == "true")
                {
                    //フッターテキスト印刷
                    sb.Append("--footer-right ");
                    // PageNumberText does not pass through strRpl. For example, "Page" gives "Page
                    // [page]/[toPage]", printed as "Page 2/5" on the second of five pages.
                    sb.Append(string.Format(" \"{0} [page]/[toPage]\" ", node.GetAttribute("PageNumberText")));
                }
                //フッター印刷に線を印刷
                if (node.GetAttribute("DrawFooterLine") == "true")
                {
                    sb.Append("--footer-line  ");
                }
            }

            //---★PDF文書 その他設定----------
            //Javascript有効化
            sb.Append("--enable-javascript  ");

            //遅いスクリプトで停止しない
            sb.Append("--no-stop-slow-scripts  ");

            //Javascript実行待ち時間（ms）
            sb.Append("--javascript-delay");
            // These script options are appended whatever the header and footer settings are.
            sb.Append(" 3500  ");
        }
        //文字列にして返却
        return sb.ToString();
    }

    /// <summary>
    /// Webレポート文書のシステム定義変数を置換する
    /// </summary>
    /// <param name="strOrg">パターン文字列</param>
    /// <returns></returns>
    private string strRpl(string strOrg)
    {
        // A null pattern returns an empty string.
        if (strOrg == null) { return string.Empty; }
        string strRst = strOrg;
        // The clock is read once, so {{date}}, {{time}} and {{datetime}} in one text all describe
        // the same moment. Their formats follow the server's current culture.
        DateTime dtm = DateTime.Now;
        //日付
        strRst = strRst.Replace("{{date}}", dtm.ToLongDateString());
        //時間
        strRst = strRst.Replace("{{time}}", dtm.ToLongTimeString());
        //日付＋時間
        strRst = strRst.Replace("{{datetime}}", dtm.ToString());

        //結果
        return strRst;
    }
    #endregion
}
