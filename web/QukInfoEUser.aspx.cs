/*
 * Renders a read-only quick-info page for one end user, laid out from an XML form definition. On
 * the first request Page_Load takes the user name from the query string and keeps it in ViewState.
 * Every request then runs MyInit, which loads the form XML, fetches the user's data row (LoadVal)
 * and builds absolutely positioned controls from it (LoadCtrl). Each child element of the form
 * becomes a label, value label, hyperlink, drop-down, HTML editor, text box or image, chosen by
 * the start of its element name, and its value comes from GetValue. An "Attachments:" label also
 * lists the user's attachment files as link buttons, whose Command handler streams the clicked
 * file back as a download. IsInsideFolder limits both the listing and the download to the end-user
 * attachment root.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using Infragistics.WebUI.UltraWebChart;
using System.Xml;
using Telerik.Web.UI;
using System.Drawing;
using System.IO;
using Infragistics.Web.UI.ListControls;

public partial class QukInfoEUser : System.Web.UI.Page
{

    /// <summary>
    /// Parsed form definition. When no XML is stored it stays empty with a null DocumentElement,
    /// which LoadCtrl checks before walking it.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// User data from UserDA. It stays null when no user name was given, and only row 0 of table 0
    /// is ever read.
    /// </summary>
    public DataSet dsVal;

    public string strBackImg = "";

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }


    private void Page_Init()
    {


    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any query or session value is used.
        LayUtil.CheckLoginUser(this.Session, this.Response);
        // The query string is read only on the first request. Postbacks take the user name from
        // ViewState, so the name survives even if the postback URL lacks it.
        if (!IsPostBack)
        {
            ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
            // Stores a return URL for this user in session, pointing back to this page with the
            // same user name.
            Session["EUserInfoBack"] = "QukInfoEUser.aspx?sys_eusername=" + LayUtil.GetQueryString(Request, "sys_eusername");
        }

        // Runs on postbacks too. The attachment LinkButtons are created dynamically, so they must
        // be rebuilt on every request or their Command event is never raised.
        MyInit();
    }


    private void MyInit()
    {

        string strXML = FormDesignerDA.LoadQukInfoFormXML("enduser");
        xmlForm = new XmlDocument();

        // An empty string skips LoadXml, because LoadXml would throw on it. The document then has
        // no root element.
        if (strXML != "")
        {
            xmlForm.LoadXml(strXML);

        }

        // Must run before LoadCtrl, because LoadCtrl and GetValue both read dsVal.
        LoadVal();

        LoadCtrl();

    }

    private void LoadVal()
    {

        // Without a user name, no lookup is made and LoadCtrl shows the not-found message instead
        // of the form.
        if (ViewState["sys_eusername"] != null && ViewState["sys_eusername"].ToString() != "")
        {
            this.dsVal = UserDA.GetEUserInfo(ViewState["sys_eusername"].ToString());
        }


    }
    private void LoadCtrl()
    {
        Control ph = phCtrls;
        string strVal;
        StringBuilder strb = new StringBuilder();

        // Collects CSS rules produced for drop-downs. The block is closed and written into
        // StyleArea at the end of this method.
        strb.Append("<style type=\"text/css\">");

        if (this.dsVal != null && this.dsVal.Tables.Count > 0 && this.dsVal.Tables[0].Rows.Count > 0)
        {
            // Data exists but there is no form. This returns before StyleArea is filled, so the
            // page shows neither controls nor the not-found text.
            if (xmlForm.DocumentElement == null)
            {
                return;
            }

            foreach (XmlElement item in xmlForm.DocumentElement.ChildNodes)
            {
                // Every element's inner text is tried as a column name. GetValue returns "" for
                // text that is not a column, so labels and images simply get an unused empty
                // value.
                strVal = GetValue(item.InnerText);

                // Each branch checks the name length before Substring, which throws on names
                // shorter than the prefix. Prefixes are matched case-insensitively.
                if (item.Name.Length >= 5 && item.Name.Substring(0, 5).ToLower() == "label")
                {


                    Label lb = new Label();

                    lb.Text = LayUtil.RplTm(this.Application, item.InnerText);
                    // The ID comes from the element name, so element names must be unique within
                    // the form.
                    lb.ID = "lb" + item.Name;
                    lb.Style["Top"] = item.GetAttribute("top") + "px";
                    lb.Style["Left"] = item.GetAttribute("left") + "px";
                    lb.Style["Position"] = "absolute";
                    lb.Font.Name = item.GetAttribute("font-family");
                    lb.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                    lb.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));
                    if (item.GetAttribute("font-bold") == "true")
                    {
                        lb.Font.Bold = true;
                    }
                    ph.Controls.Add(lb);
                    if (item.GetAttribute("tabindex") == "1")
                    {
                        lb.Focus();
                    }


                    // Compares the raw inner text, before any RplTm replacement, so only this
                    // exact text triggers the attachment list.
                    if (item.InnerText == "Attachments:")
                    {
                        if (ViewState["sys_eusername"] != "")
                        {
                            // The user's folder is the attachment root plus the user name. It is
                            // listed only if it resolves under the root and actually exists.
                            string attachFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + ViewState["sys_eusername"].ToString());
                            string attachRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder);
                            if (IsInsideFolder(attachRoot, attachFolder) && Directory.Exists(attachFolder))
                            {

                                DirectoryInfo DirInfo = new System.IO.DirectoryInfo(attachFolder);

                                int fileCnt = DirInfo.GetFiles().Length;

                                if (fileCnt > 0)
                                {
                                    // Places file links in a row to the right of the label. With
                                    // left=100, the first file goes at 105+100=205px. A second
                                    // file named "bb.doc" (6 characters) gets everyLen
                                    // 205+6+90=301 and Left 301+100=401px. The label's left offset
                                    // is added again for every later file.
                                    int everyLen = 105;
                                    int cntIndex = 0;
                                    int prevLen = 0;


                                    foreach (System.IO.FileInfo theFile in DirInfo.GetFiles())
                                    {
                                        LinkButton lbctrl = new LinkButton();
                                        lbctrl.Font.Name = item.GetAttribute("font-family");
                                        lbctrl.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                                        lbctrl.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));

                                        // The link text is the FileInfo's string form, and
                                        // lbctrl_Command appends it to the folder path as the file
                                        // to send.
                                        lbctrl.Text = theFile.ToString();
                                        lbctrl.Style["Top"] = item.GetAttribute("top") + "px";
                                        if (cntIndex >= 1)
                                        {
                                            everyLen = prevLen + theFile.ToString().Length + 90;
                                            prevLen = (everyLen + Convert.ToInt32(item.GetAttribute("left")));

                                        }
                                        else
                                        {
                                            prevLen = everyLen + Convert.ToInt32(item.GetAttribute("left"));
                                        }

                                        lbctrl.Style["Left"] = (prevLen) + "px";

                                        lbctrl.Style["Position"] = "absolute";
                                        lbctrl.Visible = true;
                                        ph.Controls.Add(lbctrl);
                                        // No ID is set, so the generated IDs depend on creation
                                        // order. The files must be rebuilt in the same order on
                                        // postback for the click to reach this handler.
                                        lbctrl.Command += new CommandEventHandler(lbctrl_Command);
                                        cntIndex++;

                                    }
                                }
                            }
                        }

                    }
                }
                else if (item.Name.Length >= 12 && item.Name.Substring(0, 12).ToLower() == "displayfield")
                {
                    // Encodes the stored text first and only then turns CR/LF, LF and CR into <br
                    // />. This way the value is shown literally but keeps its line breaks.
                    strVal = HttpUtility.HtmlEncode(strVal).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    Label lb = new Label();

                    lb.Text = strVal;
                    lb.ID = "lb" + item.Name;
                    lb.Style["Top"] = item.GetAttribute("top") + "px";
                    lb.Style["Left"] = item.GetAttribute("left") + "px";
                    lb.Style["Position"] = "absolute";
                    lb.Font.Name = item.GetAttribute("font-family");
                    lb.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                    lb.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));

                    ph.Controls.Add(lb);
                    if (item.GetAttribute("tabindex") == "1")
                    {
                        lb.Focus();
                    }

                }
                else if (item.Name.Length >= 9 && item.Name.Substring(0, 9).ToLower() == "hyperlink")
                {
                    HyperLink hl = new HyperLink();
                    hl.Target = item.GetAttribute("target");
                    hl.NavigateUrl = item.GetAttribute("url").Replace("{{sys_eusername}}", ViewState["sys_eusername"].ToString());
                    hl.NavigateUrl = LayUtil.RplDataVal(item.GetAttribute("url"), this.dsVal);


                    // A non-empty image attribute gives an image link with a tooltip. Otherwise a
                    // styled text link uses the element's inner text.
                    if (item.GetAttribute("image") != "")
                    {
                        hl.ImageUrl = item.GetAttribute("image");

                        hl.ToolTip = LayUtil.RplTm(this.Application, item.GetAttribute("imagealt"));

                    }
                    else
                    {
                        hl.Text = LayUtil.RplTm(this.Application, item.InnerText);
                        hl.Font.Name = item.GetAttribute("font-family");
                        hl.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                        hl.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));


                    }
                    hl.ID = "hl" + item.Name;
                    hl.Style["Top"] = item.GetAttribute("top") + "px";
                    hl.Style["Left"] = item.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";

                    ph.Controls.Add(hl);
                    if (item.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
                else if (item.Name.Length >= 5 && item.Name.Substring(0, 5).ToLower() == "field")
                {

                    // Elements starting with "fieldc" become drop-downs. Any other "field" element
                    // becomes an HTML editor or a text box.
                    if (item.Name.Length >= 6 && item.Name.Substring(0, 6).ToLower() == "fieldc")
                    {
                        WebDropDown dd = new WebDropDown();



                        dd.ID = "dd" + item.Name;
                        // The tab index is applied only when numeric, so a missing or text value
                        // leaves the default order.
                        if (LayUtil.IsNumeric(item.GetAttribute("tabindex")))
                        {
                            dd.TabIndex = short.Parse(item.GetAttribute("tabindex"));
                        }

                        // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                        string strWidth = item.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DDDefWidth;
                        }
                        dd.Width = new Unit(strWidth + "px");

                        strb.Append(LayUtil.GetDropDownFontCss(dd, item.GetAttribute("font-family"), item.GetAttribute("font-size") + "px"));


                        dd.Style["Top"] = item.GetAttribute("top") + "px";
                        dd.Style["Left"] = item.GetAttribute("left") + "px";
                        dd.Style["Position"] = "absolute";


                        // Controls higher on the page get a larger z-index, so an opened list
                        // covers the controls below it. For example, top 150 gives 19850 and top
                        // 300 gives 19700. A non-numeric top keeps 20000.
                        string strzIndex = "20000";
                        string strTop = item.GetAttribute("top");
                        int iTop = 0;
                        if (int.TryParse(strTop, out iTop))
                        {
                            strzIndex = (20000 - iTop).ToString();
                        }

                        dd.Style["Z-Index"] = strzIndex;

                        dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd.DropDownContainerHeight = new Unit("0px");

                        dd.Font.Name = item.GetAttribute("font-family");
                        dd.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                        dd.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));
                        dd.DisplayMode = DropDownDisplayMode.DropDown;


                        bool bEmpty = false;

                        // A drop-down is treated as allowing an empty choice unless userreq is
                        // exactly "true".
                        if (item.GetAttribute("userreq") != "true")
                        {
                            bEmpty = true;
                        }

                        SetDropDown(dd, item.GetAttribute("values"), bEmpty);

                        // Runs after SetDropDown has added the items, so the stored value
                        // overrides any selection made there. An empty stored value leaves that
                        // selection in place.
                        if (strVal != "")
                        {
                            dd.SelectedValue = strVal;
                        }
                        ph.Controls.Add(dd);
                        if (item.GetAttribute("tabindex") == "1")
                        {
                            dd.Focus();
                        }
                    }
                    else
                    {

                        if (item.GetAttribute("htmleditor") == "true")
                        {

                            RadEditor edit = LayUtil.CreateHTMLEditor(this.Page, item);
                            edit.Content = strVal;

                            // The editor comes ready-made from LayUtil.CreateHTMLEditor, so a
                            // wrapping div carries the absolute position.
                            HtmlGenericControl divE = new HtmlGenericControl("div");
                            divE.Style["Top"] = item.GetAttribute("top") + "px";
                            divE.Style["Left"] = item.GetAttribute("left") + "px";
                            divE.Style["Position"] = "absolute";
                            divE.Controls.Add(edit);
                            ph.Controls.Add(divE);

                            if (item.GetAttribute("tabindex") == "1")
                            {
                                edit.Focus();
                            }

                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            tb.ID = "text" + item.Name;
                            if (LayUtil.IsNumeric(item.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = short.Parse(item.GetAttribute("tabindex"));
                            }

                            tb.Style["Top"] = item.GetAttribute("top") + "px";
                            tb.Style["Left"] = item.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = item.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(item.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(item.GetAttribute("color"));
                            // A missing or non-numeric width falls back to LayUtil.TextDefWidth.
                            string strWidth = item.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            tb.Width = new Unit(strWidth + "px");

                            // A numeric height counts lines at 16px each and makes the box
                            // multi-line. For example, height 4 gives 64px. Without it the box
                            // stays single-line.
                            string strHeight = item.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                            }

                            tb.Text = strVal;
                            ph.Controls.Add(tb);

                            if (item.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }

                        }
                    }

                }
                else if (item.Name.Length >= 5 && item.Name.Substring(0, 5).ToLower() == "image")
                {

                    HtmlImage img = new HtmlImage();
                    // The element's inner text is used directly as the image source.
                    img.Src = item.InnerText;

                    img.Border = 0;
                    img.Style["Cursor"] = "auto !important";
                    img.Style["Top"] = item.GetAttribute("top") + "px";
                    img.Style["Left"] = item.GetAttribute("left") + "px";
                    img.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(item.GetAttribute("width")))
                    {
                        img.Width = int.Parse(item.GetAttribute("width"));
                    }
                    if (LayUtil.IsNumeric(item.GetAttribute("height")))
                    {
                        img.Height = int.Parse(item.GetAttribute("height"));
                    }

                    ph.Controls.Add(img);
                    if (item.GetAttribute("tabindex") == "1")
                    {
                        img.Focus();
                    }

                }
            }
        }
        else
        {
            Label lb = new Label();
            // Shown when no user name was given or the lookup returned no row, using the
            // application's term for an end user.
            lb.Text = "Could not find specified " + Application["appenduserterm"];
            ph.Controls.Add(lb);
        }


        // The style block is closed even when no drop-down added rules, so StyleArea always gets a
        // well-formed element.
        strb.AppendLine("</style>");

        StyleArea.InnerHtml = strb.ToString();




    }

    /// <summary>
    /// Handles a click on an attachment link: it switches the link between bold green and plain
    /// blue, then sends the named file as a download.
    /// </summary>
    void lbctrl_Command(object sender, CommandEventArgs e)
    {
        LinkButton lbctrl = sender as LinkButton;

        if (lbctrl.Font.Bold)
        {
            lbctrl.Font.Bold = false;
            lbctrl.ForeColor = Color.Blue;

        }
        else
        {
            lbctrl.Font.Bold = true;
            lbctrl.ForeColor = Color.Green;

        }

        string strFileName = lbctrl.Text;
        string strUserName = "";
        string strVirtualPath = "";

        // An empty link text ends the response without sending any file.
        if (strFileName == "")
        {
            Response.End();
        }
        else
        {
            // The user folder is rebuilt from ViewState, and the file path is that folder plus the
            // clicked link's text.
            string strFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + ViewState["sys_eusername"] + "/");
            strVirtualPath = strFolder + strFileName;
            strUserName = strFileName;

            string strRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder);
            // Two checks are made: the user folder must lie under the attachment root, and the
            // file must lie under the user folder. A link text that resolves elsewhere ends the
            // response without sending anything.
            if (!IsInsideFolder(strRoot, strFolder) || !IsInsideFolder(strFolder, strVirtualPath))
            {
                Response.End();
                return;
            }


            // Clear drops any buffered page output, so only the file bytes follow the headers. The
            // octet-stream type with an attachment disposition makes the browser save the file
            // instead of showing it.
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + strUserName);
            Response.Flush();
            Response.WriteFile(strVirtualPath);


            // Response.End stops the rest of the page lifecycle, so no page HTML is appended after
            // the file.
            Response.End();

        }

    }

    /// <summary>
    /// Returns true when strPath lies strictly below strBase. GetFullPath resolves ".." first, so
    /// "C:\att\bob\..\..\x" becomes "C:\x" and fails for base "C:\att". The base gets exactly one
    /// trailing separator, so "C:\attX\f" does not match "C:\att\". A path equal to the base itself
    /// is rejected. Null or empty inputs return false, and the comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string strBase, string strPath)
    {
        if (string.IsNullOrEmpty(strBase) || string.IsNullOrEmpty(strPath))
        {
            return false;
        }
        string strFullBase = Path.GetFullPath(strBase).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string strFullPath = Path.GetFullPath(strPath);
        return strFullPath.StartsWith(strFullBase, StringComparison.OrdinalIgnoreCase);
    }

    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {

        // strList names the list whose items LibComboDA returns.
        DataSet ds = LibComboDA.GetSubItemList(strList);


        // A blank item is always added first, whatever bEmpty is, so the drop-down can show no
        // choice.
        DropDownItem ddI = new DropDownItem("", "");

        dd.Items.Add(ddI);


        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row's listitem column serves as both the text and the value.
                ddI = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(ddI);
            }
            dd.SelectedValue = strList;
        }


    }

    /// <summary>
    /// Returns the named column of the first data row as a string. It returns "" when there is no
    /// data, or when the lookup throws, for example on an unknown column name. A database null
    /// becomes "" through ToString.
    /// </summary>
    public string GetValue(string strField)
    {

        if (this.dsVal == null || this.dsVal.Tables.Count <= 0 || this.dsVal.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            try
            {
                return this.dsVal.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }

    }

}
