/*
 * Renders and saves one end-user record, building the form from an XML layout definition instead
 * of fixed markup. Each child element of the definition becomes an absolutely positioned control
 * inside phCtrls: a label, link, image, button, text box, drop-down, date picker or HTML editor.
 * Controls are prefilled from the euser row whose sys_eusername came in the query string.
 * Page_Load stores that key in ViewState on first load, and MyInit then rebuilds the definition,
 * the old row, the column metadata and every control on each request, so posted values can be read
 * back. The save button runs CheckInput, then SaveData, which builds a parameterised INSERT or
 * UPDATE from the same definition, then redirects to the list page; hidden boxes carry site,
 * client and company ids, and a separate handler stores uploaded attachments per user.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.Xsl;
using System.Text;
using System.Drawing;

using System.Data.SqlClient;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Linq;
using System.Linq;


using Infragistics.Web.UI.ListControls;

using Infragistics.Web.UI.EditorControls;

using Infragistics.Web.UI.LayoutControls;


public partial class EUserInfoUser : System.Web.UI.Page
{
    /// <summary>
    /// Layout definition loaded by MyInit on every request. The children of its document element
    /// drive control creation in LoadCtrl, validation in CheckInput and the column lists in
    /// GetInsCmd and GetUpdCmd.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal: the existing euser row, or an empty result for a new user. GetValue reads
    /// prefill values from its first row and falls back to defaults when it has no rows.
    /// </summary>
    public DataSet dsOldValue;

    /// <summary>
    /// Maps euser column name to column type. CheckInput uses it to choose Integer, Decimal or Text
    /// validation, and skips any element whose column has no entry here.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps euser column name to declared size. LoadCtrl indexes it and calls ToString directly, so
    /// a text-box column missing from the table metadata throws a NullReferenceException while the
    /// form is built.
    /// </summary>
    public Hashtable htColSize;
    /// <summary>
    /// Maps a column name (element inner text) to the element name, so code can rebuild control IDs
    /// such as "text" + element name. Because LoadCtrl walks the definition backwards and only
    /// keeps the first entry it meets, the last element naming a column wins.
    /// </summary>
    public Hashtable htChildName;
    public Hashtable htCtrl;
    public bool Sitebool = false;
    public string strBackImg = "";

    /// <summary>
    /// Username typed on the form. CheckInput sets it, and SaveData checks it for duplicates before
    /// taking the insert path.
    /// </summary>
    public String strNewPK = "";

    private void Page_Init() {
    }
    /// <summary>
    /// The login check comes first, so nothing below runs for an anonymous session.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
      LayUtil.CheckLoginUser(this.Session, this.Response);
      // The work in this block belongs to the first request only. Its results live in ViewState,
      // the hidden boxes and Session, and are reused on postbacks.
      if (!this.IsPostBack)
      {
        this.SaveQueryStr();
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogInfo.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(dialogMsg,this.Application);

        // An empty key means the form is creating a new user, so a licence slot must be available
        // before the form is offered.
        if(ViewState["sys_eusername"].ToString() == "")
        {
          if (!LicenseDA.AddNewEUser(this.Application))
          {
            // The early return skips MyInit, so no form controls are built. Only the message
            // dialog and a back link to the list page remain.
            this.ShowMsg("Cannot create new " + this.Application["appenduserterm"] + " because the " + this.Application["appenduserterm"] + " license limit has been reached.");
            this.hlBack.NavigateUrl = GetListURL();
            return;
          }
        }

        // On the normal path the back link is hidden, because the layout supplies its own back
        // link through a sys_b element.
        hlBack.Visible = false;

        // Both session values are cleared here and then refilled by LoadCtrl on this first load.
        // The upload handler and SaveEUserData read them later.
        Session["Eusernamedoc"] = "";
        Session["CompIDExist"] = "";
      }

      // MyInit runs on postbacks too. Dynamically added controls must be recreated with the same
      // IDs before their posted values and click events can be processed.
      MyInit();
    }

    private void SaveQueryStr()
    {
      // The decoded key stays in ViewState for the life of the page. An empty string marks a new
      // user throughout the class, and GetInsCmd overwrites it after a successful insert.
      this.ViewState["sys_eusername"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_eusername"));
    }
    	
    /// <summary>
    /// The order matters here. LoadVal needs xmlForm to be loaded, and LoadCtrl needs dsOldValue,
    /// htCols and htColSize to be filled first.
    /// </summary>
    private void MyInit()
    {
      //decide which xml schema will be used
      xmlForm = FormXMLUtil.LoadFormXML("enduser");
      // Fills dsOldValue before any control is built, so GetValue can prefill every field.
      LoadVal();

      string strTbl="euser";
      htCols = new Hashtable();
      htColSize = new Hashtable();
      // Column metadata for euser. If nothing comes back, both tables stay empty: validation is
      // then skipped, but LoadCtrl's size lookup for text fields fails.
      DataSet ds = DataDesignDA.GetTblCol(strTbl);
      if(ds!=null && ds.Tables.Count>0)
        foreach(DataRow r in ds.Tables[0].Rows)
        {
          // Hashtable.Add throws on a repeated key, so a column listed twice in the metadata would
          // stop the page.
          htCols.Add(r["ColName"].ToString(),r["ColType"].ToString());
          htColSize.Add(r["ColName"].ToString(),r["ColSize"].ToString());
        }

      LoadCtrl();
      LayUtil.SetFont(dialogMsg,this.Application);
     
    }
    
    /// <summary>
    /// Loads the existing row so controls can show stored values. With no document element it
    /// returns early, dsOldValue stays null and GetValue falls back to new-user defaults.
    /// </summary>
    private void LoadVal()
    {
      if(xmlForm.DocumentElement == null){
			 return;
      }
				
      string strTbl = "euser";		
      string strSql = "SELECT [" + strTbl + "].* ";
	
      strSql = strSql + " FROM [" +  strTbl + "]";
      if(ViewState["sys_eusername"]==null || ViewState["sys_eusername"].ToString()=="")
      {
        // Under SQL Server's default ANSI_NULLS setting, "= Null" matches no row. A new user
        // therefore gets an empty result set and the default values from GetValue.
        strSql = strSql + " WHERE sys_eusername = Null";
      }
      else
        strSql = strSql + " WHERE sys_eusername='" + ViewState["sys_eusername"].ToString().Replace("'","''") + "'";

      // An empty table here sends every GetValue call down the default branch.
      dsOldValue = LayUtilDA.GetDSSQL(strSql);
    }
    
    private void SetCtrlAtt(Control ctrl)
    {
      
    }
    /// <summary>
    /// Turns each element of the definition into a control inside phCtrls. It also collects
    /// drop-down CSS into StyleArea and a JavaScript description of the editable controls into
    /// txtArray.
    /// </summary>
    private void LoadCtrl()
    {
      // Every dynamic control is added to this placeholder. The GetUserInput helpers search it
      // with FindControl using the same ID prefixes chosen here.
      Control ctrl = phCtrls;
      
      htChildName = new Hashtable();
			
      // Collects per-drop-down font CSS returned by LayUtil.GetDropDownFontCss. It is closed with
      // the style end tag after the loop.
      StringBuilder sb = new StringBuilder("<style type=\"text/css\">" );

      // Builds three parallel client-side arrays indexed by ctrlno: column name, rendered client
      // id, and a control kind ("DD", "HTML" or "TEXTBOX").
      StringBuilder sb2 = new StringBuilder();
      sb2.Append("var arrCtrlID = new Array();");
      sb2.Append("var arrClientID = new Array();");
      sb2.Append("var arrCtrlType = new Array();");

      // Next free index into the JavaScript arrays. It is incremented only for controls that are
      // registered, so labels, images, buttons and date pickers take no slot.
      int ctrlno=0;

      // Walks the children from last to first. The controls are therefore added in reverse
      // document order, and for duplicate columns the later element is the one kept in
      // htChildName.
      for (int i=xmlForm.DocumentElement.ChildNodes.Count-1; i>=0; i--)
      {
        // The cast assumes every child node is an element. A comment or text node directly under
        // the document element would throw InvalidCastException.
        XmlElement child = (XmlElement)xmlForm.DocumentElement.ChildNodes[i];
        // Only field* and sys_* elements name a data column. Labels, links and images are not
        // registered in htChildName.
        if((child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="field") ||(child.Name.Length>=4 && child.Name.Substring(0,4).ToLower()=="sys_"))
        {
          if(htChildName[child.InnerText]==null)
            htChildName.Add(child.InnerText,child.Name);
        }

        // The stored value of the column, or a new-user default such as "NewUser" or "0". It is
        // fetched for every element, including non-data ones.
        String strVal = this.GetValue(child.InnerText);

        // Hidden boxes and session values are seeded only on first load, so ids changed on the
        // client through the selection links survive postbacks.
        if(!IsPostBack)
        {
          string curcol = child.InnerText;
          if(curcol=="sys_siteid")
          {
            this.sys_siteidH.Text = strVal;
          }
          else if(curcol=="sys_eclient_id")
          {
            this.sys_eclient_idH.Text = strVal;
          }
          else if(curcol=="sys_company_id")
          {
            this.sys_company_idH.Text = strVal;
            // CompIDExist becomes "sys_company_id" only when company level is on and the form has
            // a company field. SaveEUserData uses it to decide whether to check that the site
            // matches the company.
            if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
              Session["CompIDExist"] = curcol;
          }
          else if(curcol=="sys_eusername")
          {
            Session["Eusernamedoc"] = strVal;
          }
        }

        // Labels show the inner text after LayUtil.RplTm replaces configurable terms. They are
        // positioned from the top and left attributes, in pixels.
        if(child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="label")
        {
          Label lb = new Label();
          lb.Text = LayUtil.RplTm(Application, child.InnerText);
          lb.ID = "lb" + child.Name;
          lb.Style["Top"] = child.GetAttribute("top") + "px";
          lb.Style["Left"] = child.GetAttribute("left") + "px";
          lb.Style["Position"] = "absolute";
          lb.Font.Name = child.GetAttribute("font-family");
          lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
          lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
          if(child.GetAttribute("font-bold")=="true")
            lb.Font.Bold = true;
            // A label whose text is exactly "Company" or "company" is shown only when company
            // level is enabled, matching the company text box further down.
            if(child.InnerText =="Company" || child.InnerText =="company")
            {
              if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                ctrl.Controls.Add (lb);
            }
            else
                ctrl.Controls.Add (lb);
            // Only an element with tabindex "1" asks for initial focus.
            if(child.GetAttribute("tabindex")=="1")
                lb.Focus();
          

        }
        else if(child.Name.Length>=9 && child.Name.Substring(0,9).ToLower()=="hyperlink")
        {
          HyperLink lb = new HyperLink();
          lb.Target = child.GetAttribute("target");
          // LayUtil.RplDataVal fills the link URL template with values from the old row, so the
          // link can depend on the current user.
          lb.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), dsOldValue);
          if(child.GetAttribute("image")!="")
          {
            lb.ImageUrl = child.GetAttribute("image");
            lb.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
          }
          else
          {
            lb.Text = LayUtil.RplTm(Application, child.InnerText);
            lb.Font.Name = child.GetAttribute("font-family");
            lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
          }
          lb.ID = "hl" + child.Name;

          if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
            lb.TabIndex = short.Parse(child.GetAttribute("tabindex"));

          lb.Style["Top"] = child.GetAttribute("top") + "px";
          lb.Style["Left"] = child.GetAttribute("left") + "px";
          lb.Style["Position"] = "absolute";
          ctrl.Controls.Add(lb);
          if(child.GetAttribute("tabindex")=="1")
            lb.Focus();

        }
        else if(child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="field")
        {
          // A fieldc element is a choice column. It becomes a drop-down filled from the list named
          // in its "values" attribute.
          if(child.Name.Length>=6 && child.Name.Substring(0,6).ToLower()=="fieldc")
          {
				  
            Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
            dd.ID = "dd" + child.Name;

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));

            // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
            string  dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.DDDefWidth;

            dd.Width = new Unit(dsWidth + "px");

            sb.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px" ));

            dd.Style["Top"] = child.GetAttribute("top") + "px";
            dd.Style["Left"] = child.GetAttribute("left") + "px";
            dd.Style["Position"] = "absolute";
            // The drop-down's z-index goes down as its top position goes up, so lists higher on
            // the page open above controls lower down. For example, top "150" gives 20000 - 150 =
            // 19850, and a non-numeric top keeps 20000.
            string tmpZindex = "20000";
            string top = child.GetAttribute("top");
            int z=0;
            if(int.TryParse(top,out z))
            {
              tmpZindex = (20000 - z).ToString();
            }
            dd.Style["Z-Index"] = tmpZindex;//must set Z-Index on both webdropdown and its container
            dd.DropDownContainerMaxHeight = new Unit( LayUtil.DropDownMaxHeight );
            dd.DropDownContainerHeight = new Unit("0px");

					
            dd.Font.Name = child.GetAttribute("font-family");
            dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			
            dd.DisplayMode = DropDownDisplayMode.DropDown;
				

            bool binsertemptyitme = false;
            if(child.GetAttribute("userreq") != "true")
              binsertemptyitme = true;
            // SetDropDown adds the list items, and for a new user it may select the item marked as
            // default. A non-empty stored value then overrides that selection.
            SetDropDown(dd, child.GetAttribute("values"),binsertemptyitme);
            if(strVal!="")
              dd.SelectedValue = strVal;
            ctrl.Controls.Add(dd);

            // Registers the drop-down in the client arrays at index ctrlno. For example, the first
            // registered control writes arrCtrlID[0], arrClientID[0] and arrCtrlType[0]='DD'.
            sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
            sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(dd.ClientID); sb2.Append("';");
            sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("DD");sb2.Append("';");
            ctrlno++;

            if(child.GetAttribute("tabindex")=="1")
              dd.Focus();

          }
          else
          {
            // An empty type means the column is no longer in the euser table. The element is then
            // skipped entirely, and nothing is registered for it.
            string html = DataDesignDA.GetFieldType("euser", child.InnerText);

            if(html == "")
            {
              //do not show the column, that has been deleted
            }
            else if(child.GetAttribute("htmleditor")=="true")
            {
              // The editor is wrapped in an absolutely positioned div, and the div carries the
              // position.
              Telerik.Web.UI.RadEditor htmleditor = LayUtil.CreateHTMLEditor(this.Page, child);
              htmleditor.Content = strVal;

              HtmlGenericControl div = new HtmlGenericControl("div");
              div.Style["Top"] = child.GetAttribute("top") + "px";
              div.Style["Left"] = child.GetAttribute("left") + "px";
              div.Style["Position"] = "absolute";

              div.Controls.Add(htmleditor);
              ctrl.Controls.Add (div);

              sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
              sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(htmleditor.ClientID); sb2.Append("';");
              sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("HTML");sb2.Append("';");
              ctrlno++;
              if(child.GetAttribute("tabindex")=="1")
                htmleditor.Focus();
            }
            else if(html=="DateTime")//a special column
            {

              string dsWidth = child.GetAttribute("width");
              if (!LayUtil.IsNumeric(dsWidth))
              {
                dsWidth = LayUtil.DatePickerDefWidth;
              }


              WebDatePicker datepicker = new WebDatePicker();
              datepicker.Width = new Unit(dsWidth + "px");
              datepicker.ID = "datepicker" + child.Name;
              datepicker.DisplayModeFormat = "g";
              datepicker.EditModeFormat = "g";
              datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
					
              datepicker.Font.Name = child.GetAttribute("font-family");
              datepicker.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
              datepicker.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

			  datepicker.Style["Top"] = child.GetAttribute("top") + "px";
              datepicker.Style["Left"] = child.GetAttribute("left") + "px";
              datepicker.Style["Position"] = "absolute";
				
              datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;

              if(strVal!="")
              {
                // DateTime.Parse uses the server's current culture. A stored value that does not
                // parse in that culture throws and stops the page.
                DateTime dt = DateTime.Parse(strVal);
                datepicker.Value = dt;
              }
              else if (child.GetAttribute("autopopulate") == "true")
              {
                DateTime dt = System.DateTime.Now;
                datepicker.Value = dt;
              }
              else
              {
                datepicker.Nullable = true;
                datepicker.Value = null;
              }
				

              ctrl.Controls.Add(datepicker);
              if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                datepicker.TabIndex = short.Parse(child.GetAttribute("tabindex"));
              if(child.GetAttribute("tabindex")=="1")
                datepicker.Focus();

            }
            else
            {
              // Any other column type becomes a plain text box. A numeric height turns it into a
              // multi-line box.
              string dsWidth = child.GetAttribute("width");
              if(!LayUtil.IsNumeric(dsWidth))
                dsWidth = LayUtil.TextDefWidth;
              TextBox text = new TextBox();
              text.ID = "text" + child.Name;
				
              if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                  text.TabIndex = short.Parse(child.GetAttribute("tabindex"));
				
              text.Style["Top"] = child.GetAttribute("top") + "px";
              text.Style["Left"] = child.GetAttribute("left") + "px";
              text.Style["Position"] = "absolute";
				
              text.Font.Name = child.GetAttribute("font-family");
              text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
              text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
              
            	
              text.Width = new Unit(dsWidth + "px");
              string dsHeight = child.GetAttribute("height");
              if(LayUtil.IsNumeric(dsHeight))
              {
                text.TextMode = TextBoxMode.MultiLine ;
                text.Height = new Unit(dsHeight + "px");
              }
              // Decimal values are shown with two decimals. For example, a stored "12.5" is
              // displayed as "12.50".
              if(html=="Decimal" && LayUtil.IsNumeric(strVal))
              {
                strVal = string.Format("{0:F2}",decimal.Parse(strVal));
              }


              text.Text = strVal;

              // The column size becomes the text box's MaxLength. A value that IsNumeric accepts
              // but int.Parse rejects is swallowed, and the box is left without a length limit.
              string tmpLen = 	htColSize[child.InnerText].ToString();
              if(LayUtil.IsNumeric(tmpLen))
              {
                try
                {
                  text.MaxLength = int.Parse(tmpLen);
                }
                catch{}
              }

              ctrl.Controls.Add(text);

              sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
              sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(text.ClientID); sb2.Append("';");
              sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("TEXTBOX");sb2.Append("';");
              ctrlno++;

              if(child.GetAttribute("tabindex")=="1")
                text.Focus();
            }
          }
        }
        else if(child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="image")
        {
          // Images are positioned like the other controls. The width and height attributes are
          // applied only when they are numeric.
          HtmlImage img = new HtmlImage();
          img.Src = child.InnerText;
          img.Border = 0;
          img.Style["Cursor"] = "auto !important";
        
          img.Style["Top"] = child.GetAttribute("top") + "px";
          img.Style["Left"] = child.GetAttribute("left") + "px";
          img.Style["Position"] = "absolute";
          if(LayUtil.IsNumeric(child.GetAttribute("width")))
            img.Width = int.Parse(child.GetAttribute("width"));
          if(LayUtil.IsNumeric(child.GetAttribute("height")))
            img.Height = int.Parse(child.GetAttribute("height"));

          ctrl.Controls.Add(img);

          if(child.GetAttribute("tabindex")=="1")
              img.Focus();

        }
        else if(child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="sys_b")
        {
          if(LayUtil.GetAttribute(child,"hide")=="true")
            continue;

          // sys_button1 is the save button. Because it is created dynamically on every request,
          // its Click handler is wired again each time, which lets the postback reach
          // sys_button1_Click.
          if(child.Name == "sys_button1")
          {
            ImageButton button = new ImageButton();
            button.ImageUrl = child.GetAttribute("image");
            button.Click += new ImageClickEventHandler (sys_button1_Click);
            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              button.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            button.ToolTip =  LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
            button.AlternateText =  LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
            button.Style["cursor"]="hand";	

            button.Style["Top"] = child.GetAttribute("top") + "px";
            button.Style["Left"] = child.GetAttribute("left") + "px";
            button.Style["Position"] = "absolute";

            ctrl.Controls.Add(button);
            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              button.TabIndex = short.Parse(child.GetAttribute("tabindex"));

            if(child.GetAttribute("tabindex")=="1")
                button.Focus();	
          }
          else if(child.Name == "sys_button3")
          {
            // The attach button appears only when the appenduserallowadddoc setting is "true". Its
            // click runs the client-side FileUp function, and "return false" stops the postback.
            string bAllowAddDoc = SysDA.GetSettingValue("appenduserallowadddoc", Application);
            if(bAllowAddDoc == "true")
            {
              ImageButton button = new ImageButton();
              button.ImageUrl =  child.GetAttribute("image");
              button.OnClientClick = "javascript:FileUp();return false;";
              if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                button.TabIndex = short.Parse(child.GetAttribute("tabindex"));
              button.ToolTip =  LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
              button.AlternateText =  LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
              button.Style["cursor"]="hand";	

              button.Style["Top"] = child.GetAttribute("top") + "px";
              button.Style["Left"] = child.GetAttribute("left") + "px";
              button.Style["Position"] = "absolute";

              ctrl.Controls.Add(button);
              if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                button.TabIndex = short.Parse(child.GetAttribute("tabindex"));
              if(child.GetAttribute("tabindex")=="1")
                  button.Focus();	
            }
          }
          else
          {
            // Any other sys_b element is a link back to the list page from GetListURL. It shows
            // either an image or styled text.
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = GetListURL();
            if(child.GetAttribute("image")!="")
            {
              hl.ImageUrl = child.GetAttribute("image");
              hl.ToolTip =  LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
            }
            else
            {
              hl.Text = LayUtil.RplTm(Application, child.InnerText);
              hl.Font.Name = child.GetAttribute("font-family");
              hl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            hl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
            }
            hl.ID = "hl" + child.Name;

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              hl.TabIndex = short.Parse(child.GetAttribute("tabindex"));

            hl.Style["Top"] = child.GetAttribute("top") + "px";
            hl.Style["Left"] = child.GetAttribute("left") + "px";
            hl.Style["Position"] = "absolute";
            ctrl.Controls.Add(hl);
            if(child.GetAttribute("tabindex")=="1")
                hl.Focus();

          }
        }
        else if(child.Name.Length>=4 && child.Name.Substring(0,4).ToLower()=="sys_")
        {
          // The username box. Its value also goes to Session["Eusernamedoc"] and to the hidden
          // sys_eusername_idH, which the upload handler and client script rely on.
          if(child.InnerText =="sys_eusername")
          {

            TextBox text = new TextBox();
            text.Text = strVal;
            text.ID = "text" + child.Name;
            // TextChanged is raised on a postback whose posted text differs from the rendered
            // text. The handler keeps the newly typed name for the attachment upload.
            text.TextChanged += new System.EventHandler(this.ctrl_TextChanged);
            Session["Eusernamedoc"] = strVal;//save it in a session for doc upload
            sys_eusername_idH.Text = strVal;
            // Both boxes run the client-side ValidataSpecalChar check on every key release.
            sys_eusername_idH.Attributes.Add("onkeyup","ValidataSpecalChar(this)");
            text.Attributes.Add("onkeyup","ValidataSpecalChar(this)");

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              text.TabIndex = short.Parse(child.GetAttribute("tabindex"));

            string dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.TextDefWidth;
            text.Width = new Unit(dsWidth + "px");
            text.Font.Name = child.GetAttribute("font-family");
            text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
            
            // An existing user's name is read-only, because it is the key in the UPDATE's WHERE
            // clause and GetUpdCmd never writes it.
            if(ViewState["sys_eusername"].ToString()!="")
              text.ReadOnly = true;

            text.Style["Top"] = child.GetAttribute("top") + "px";
            text.Style["Left"] = child.GetAttribute("left") + "px";
            text.Style["Position"] = "absolute";
            string dsHeight = child.GetAttribute("height");
            if(LayUtil.IsNumeric(dsHeight))
            {
              text.TextMode = TextBoxMode.MultiLine ;
              text.Height = new Unit(dsHeight + "px");
            }

            string tmpLen = 	htColSize[child.InnerText].ToString();
            if(LayUtil.IsNumeric(tmpLen))
            {
              try
              {
                text.MaxLength = int.Parse(tmpLen);
              }
              catch{}
            }

            ctrl.Controls.Add(text);

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              text.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              text.Focus();
          }
          else if(child.InnerText =="sys_eclient_id")
          {

            // The client id box is read-only. Its value is meant to be chosen through the
            // selectdept link placed to its right.
            TextBox text = new TextBox();
            text.Text = strVal;

            text.ID = "text" + child.Name;
				
            string dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.TextDefWidth;
            text.Width = new Unit(dsWidth + "px");
            text.Font.Name = child.GetAttribute("font-family");
            text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			
            text.ReadOnly = true;

            text.Style["Top"] = child.GetAttribute("top") + "px";
            text.Style["Left"] = child.GetAttribute("left") + "px";
            text.Style["Position"] = "absolute";
            string dsHeight = child.GetAttribute("height");
            if(LayUtil.IsNumeric(dsHeight))
            {
                text.TextMode = TextBoxMode.MultiLine ;
				text.Height = new Unit(dsHeight + "px");
            }
            ctrl.Controls.Add(text);

            string tmpLen = 	htColSize[child.InnerText].ToString();
            if(LayUtil.IsNumeric(tmpLen))
            {
              try
              {
                text.MaxLength = int.Parse(tmpLen);
              }
              catch{}
            }

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              text.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              text.Focus();

            sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
            sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(text.ClientID); sb2.Append("';");
            sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("TEXTBOX");sb2.Append("';");
            ctrlno++;

            HyperLink hlbrowse = new HyperLink();
            hlbrowse.NavigateUrl = "javascript:selectdept('" + text.ClientID + "');";
            hlbrowse.ImageUrl = "Application_Images/16x16/select_16px.png";
            hlbrowse.ToolTip = "Select " + this.Application["appeclientterm"];

            hlbrowse.ID = "hl" + child.Name + "selecteclient" ;


            hlbrowse.Style["Top"] = child.GetAttribute("top") + "px";
            // The selection link is placed just right of the box. For example, left "100" and
            // width "200" give 300 + LayUtil.PixelSpace pixels; a non-numeric left attribute makes
            // int.Parse throw.
            hlbrowse.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(dsWidth) + LayUtil.PixelSpace).ToString() + "px";
            hlbrowse.Style["Position"] = "absolute";
            ctrl.Controls.Add(hlbrowse);
          }
          else if(child.InnerText =="sys_siteid")
          {

            TextBox text = new TextBox();
            text.Text = strVal;
            // Session["siteID"] is refreshed from the stored value on every request. GetUpdCmd and
            // InsertSite use it to make sure a matching site row exists.
            Session["siteID"] = strVal;
            text.ID = "text" + child.Name;
				
            string dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.TextDefWidth;
            text.Width = new Unit(dsWidth + "px");
            text.Font.Name = child.GetAttribute("font-family");
            text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

            // Unlike the client id, the site id can be typed directly as well as picked through
            // the selectsite link.
            text.ReadOnly = false;

            text.Style["Top"] = child.GetAttribute("top") + "px";
            text.Style["Left"] = child.GetAttribute("left") + "px";
            text.Style["Position"] = "absolute";
            string dsHeight = child.GetAttribute("height");
            if(LayUtil.IsNumeric(dsHeight))
            {
              text.TextMode = TextBoxMode.MultiLine ;
              text.Height = new Unit(dsHeight + "px");
            }

            string tmpLen = 	htColSize[child.InnerText].ToString();
            if(LayUtil.IsNumeric(tmpLen))
            {
              try
              {
                text.MaxLength = int.Parse(tmpLen);
              }
              catch{}
            }

            ctrl.Controls.Add(text);
            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              text.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              text.Focus();

            sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
            sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(text.ClientID); sb2.Append("';");
            sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("TEXTBOX");sb2.Append("';");
            ctrlno++;

            HyperLink hlbrowse = new HyperLink();
            hlbrowse.NavigateUrl = "javascript:selectsite('" + text.ClientID + "');";
            hlbrowse.ImageUrl = "Application_Images/16x16/select_16px.png";
            hlbrowse.ToolTip = "Select " + this.Application["appsiteterm"];

            hlbrowse.ID = "hl" + child.Name + "selsite";

            hlbrowse.Style["Top"] = child.GetAttribute("top") + "px";
            hlbrowse.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(dsWidth) + LayUtil.PixelSpace).ToString() + "px";
            hlbrowse.Style["Position"] = "absolute";
            ctrl.Controls.Add(hlbrowse);
          }
          else if(child.InnerText =="sys_company_id")
          {

            TextBox text = new TextBox();
            // The box is filled from the hidden sys_company_idH rather than strVal, so a company
            // picked on the client survives postbacks.
            text.Text = sys_company_idH.Text;
            Session["companyID"] = strVal;
            text.ID = "text" + child.Name;
				
            string dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.TextDefWidth;
            text.Width = new Unit(dsWidth + "px");
            text.Font.Name = child.GetAttribute("font-family");
            text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

			

            text.Style["Top"] = child.GetAttribute("top") + "px";
            text.Style["Left"] = child.GetAttribute("left") + "px";
            text.Style["Position"] = "absolute";
            string dsHeight = child.GetAttribute("height");
            if(LayUtil.IsNumeric(dsHeight))
            {
              text.TextMode = TextBoxMode.MultiLine ;
              text.Height = new Unit(dsHeight + "px");
            }
            // The company box and its selector link are added only when company level is enabled.
            // Otherwise FindControl cannot find the box, and GetUserInput reads the hidden field
            // instead.
            if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
              ctrl.Controls.Add(text);

            string tmpLen = 	htColSize[child.InnerText].ToString();
            if(LayUtil.IsNumeric(tmpLen))
            {
              try
              {
                text.MaxLength = int.Parse(tmpLen);
              }
              catch{}
            }

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              text.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              text.Focus();

            if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
              text.ReadOnly = true;
              HyperLink hlbrowse = new HyperLink();
              hlbrowse.NavigateUrl = "javascript:selectcom('" + text.ClientID + "');";
              hlbrowse.ImageUrl = "Application_Images/16x16/select_16px.png";
              hlbrowse.ToolTip = "Select " + this.Application["appcompanyterm"];
              hlbrowse.ID = "hl" + child.Name ;
              hlbrowse.Style["Top"] = child.GetAttribute("top") + "px";
              hlbrowse.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(dsWidth) + LayUtil.PixelSpace).ToString() + "px";
              hlbrowse.Style["Position"] = "absolute";
              ctrl.Controls.Add(hlbrowse);
            }
          }
          else if(child.InnerText =="sys_cont_startdate")
          {
            string dsWidth = child.GetAttribute("width");
            if (!LayUtil.IsNumeric(dsWidth))
            {
              dsWidth = LayUtil.DatePickerDefWidth;
            }


            WebDatePicker datepicker = new WebDatePicker();
            datepicker.Width = new Unit(dsWidth + "px");
            datepicker.ID = "datepicker" + child.Name;
            datepicker.Nullable = false;
            datepicker.DisplayModeFormat = "g";
            datepicker.EditModeFormat = "g";
            datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
					
            datepicker.Font.Name = child.GetAttribute("font-family");
            datepicker.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            datepicker.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
            
            datepicker.Style["Top"] = child.GetAttribute("top") + "px";
            datepicker.Style["Left"] = child.GetAttribute("left") + "px";
            datepicker.Style["Position"] = "absolute";
				
            datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
	
            if(strVal!="")
            {
              DateTime dt = DateTime.Parse(strVal);
              datepicker.Value = dt;
            }
            else
            {
              DateTime dt = System.DateTime.Now;
              datepicker.Value = dt;
            }


            ctrl.Controls.Add(datepicker);
            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              datepicker.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              datepicker.Focus();
					
            if(UserReadOnly(child))
            {
              datepicker.ReadOnly = true;
            }
          }
          else if(child.InnerText =="sys_cont_enddate")
          {
            string dsWidth = child.GetAttribute("width");
            if (!LayUtil.IsNumeric(dsWidth))
            {
              dsWidth = LayUtil.DatePickerDefWidth;
            }


            WebDatePicker datepicker = new WebDatePicker();
            datepicker.Width = new Unit(dsWidth + "px");
            datepicker.ID = "datepicker" + child.Name;
            datepicker.Nullable = false;
            datepicker.DisplayModeFormat = "g";
            datepicker.EditModeFormat = "g";
            datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
					
            datepicker.Font.Name = child.GetAttribute("font-family");
            datepicker.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            datepicker.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
            
            datepicker.Style["Top"] = child.GetAttribute("top") + "px";
            datepicker.Style["Left"] = child.GetAttribute("left") + "px";
            datepicker.Style["Position"] = "absolute";
				
            datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
	
            if(strVal!="")
            {
              DateTime dt = DateTime.Parse(strVal); 
              datepicker.Value = dt;
            }
            else
            {
              datepicker.Nullable = true;
              datepicker.Value = null;
            }

            ctrl.Controls.Add(datepicker);
            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              datepicker.TabIndex = short.Parse(child.GetAttribute("tabindex"));
            if(child.GetAttribute("tabindex")=="1")
              datepicker.Focus();
					
            if(UserReadOnly(child))
            {
              datepicker.ReadOnly = true;
            }
          }
          else if(child.InnerText =="sys_euserpwd")
          {

            TextBox text = new TextBox();
            text.Text = strVal;

            text.ID = "text" + child.Name;
				
            string dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.TextDefWidth;
            text.Width = new Unit(dsWidth + "px");
            text.Font.Name = child.GetAttribute("font-family");
            text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			
            text.TextMode = TextBoxMode.Password;
            
            text.Style["Top"] = child.GetAttribute("top") + "px";
            text.Style["Left"] = child.GetAttribute("left") + "px";
            text.Style["Position"] = "absolute";
            string dsHeight = child.GetAttribute("height");
            if(LayUtil.IsNumeric(dsHeight))
            {
              text.TextMode = TextBoxMode.MultiLine ;
              text.Height = new Unit(dsHeight + "px");
            }
            ctrl.Controls.Add(text);

            string tmpLen = 	htColSize[child.InnerText].ToString();
            if(LayUtil.IsNumeric(tmpLen))
            {
              try
              {
                text.MaxLength = int.Parse(tmpLen);
              }
              catch{}
            }

            sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
            sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(text.ClientID); sb2.Append("';");
            sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("TEXTBOX");sb2.Append("';");
            ctrlno++;
          }
          else if(child.InnerText =="sys_ntlmlogin"|| child.InnerText =="sys_autologin" || child.InnerText =="sys_blocksurvey" || child.InnerText =="sys_disabled")
          {
			Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
            dd.ID = "dd" + child.Name;

            if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
              dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));

            string  dsWidth = child.GetAttribute("width");
            if(!LayUtil.IsNumeric(dsWidth))
              dsWidth = LayUtil.DDDefWidth;

            dd.Width = new Unit(dsWidth + "px");

            sb.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px" ));

            dd.Style["Top"] = child.GetAttribute("top") + "px";
            dd.Style["Left"] = child.GetAttribute("left") + "px";
            dd.Style["Position"] = "absolute";
            string tmpZindex = "20000";
            string top = child.GetAttribute("top");
            int z=0;
            if(int.TryParse(top,out z))
            {
              tmpZindex = (20000 - z).ToString();
            }
            dd.Style["Z-Index"] = tmpZindex;//must set Z-Index on both webdropdown and its container
            dd.DropDownContainerMaxHeight = new Unit( LayUtil.DropDownMaxHeight );
            dd.DropDownContainerHeight = new Unit("0px");

					
            dd.Font.Name = child.GetAttribute("font-family");
            dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
            dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			
            dd.DisplayMode = DropDownDisplayMode.DropDown;
            DropDownItem item;
            item = new DropDownItem ("Off", "0");
            dd.Items.Add(item);
            item = new DropDownItem ("On", "1");
            dd.Items.Add(item);
            dd.SelectedValue = strVal;
            
            ctrl.Controls.Add(dd);
            
            sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
            sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(dd.ClientID); sb2.Append("';");
            sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("DD");sb2.Append("';");
            ctrlno++;

            if(child.GetAttribute("tabindex")=="1")
              dd.Focus();

          }
          else
          {
            if(child.GetAttribute("htmleditor")=="true")
            {
              Telerik.Web.UI.RadEditor htmleditor = LayUtil.CreateHTMLEditor(this.Page, child);
              htmleditor.Content = strVal;

              HtmlGenericControl div = new HtmlGenericControl("div");
              div.Style["Top"] = child.GetAttribute("top") + "px";
              div.Style["Left"] = child.GetAttribute("left") + "px";
              div.Style["Position"] = "absolute";

              div.Controls.Add(htmleditor);
              ctrl.Controls.Add (div);

              sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
              sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(htmleditor.ClientID); sb2.Append("';");
              sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("HTML");sb2.Append("';");
              ctrlno++;
              if(child.GetAttribute("tabindex")=="1")
                htmleditor.Focus();
            }
            else
            {
              TextBox text = new TextBox();
              text.Text = strVal;

              text.ID = "text" + child.Name;
				
              if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                text.TabIndex = short.Parse(child.GetAttribute("tabindex"));

              string dsWidth = child.GetAttribute("width");
              if(!LayUtil.IsNumeric(dsWidth))
                dsWidth = LayUtil.TextDefWidth;
              text.Width = new Unit(dsWidth + "px");

              text.Style["Top"] = child.GetAttribute("top") + "px";
              text.Style["Left"] = child.GetAttribute("left") + "px";
              text.Style["Position"] = "absolute";
              text.Font.Name = child.GetAttribute("font-family");
              text.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
              text.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			
              string dsHeight = child.GetAttribute("height");
              if(LayUtil.IsNumeric(dsHeight))
              {
                text.TextMode = TextBoxMode.MultiLine ;
                text.Height = new Unit(dsHeight + "px");
              }
              string tmpLen = 	htColSize[child.InnerText].ToString();
              if(LayUtil.IsNumeric(tmpLen))
              {
                try
                {
                  text.MaxLength = int.Parse(tmpLen);
                }
                catch{}
              }

              ctrl.Controls.Add(text);

              sb2.Append("arrCtrlID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(child.InnerText);sb2.Append("';");
              sb2.Append("arrClientID["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append(text.ClientID); sb2.Append("';");
              sb2.Append("arrCtrlType["); sb2.Append(ctrlno.ToString()); sb2.Append("]='"); sb2.Append("TEXTBOX");sb2.Append("';");
              ctrlno++;
              if(child.GetAttribute("tabindex")=="1")
                  text.Focus();
            }
          }
        }
      }
      // The final count lets client script loop over the arrays, for example "var ctrlno=5;" after
      // five registered controls.
      sb2.Append("var ctrlno="); sb2.Append(ctrlno.ToString()); sb2.Append(";");
      this.txtArray.Text = sb2.ToString();
      sb.AppendLine("</style>" );
      this.StyleArea.InnerHtml = sb.ToString();
    
    }
   
    /// <summary>
    /// True only when the element has fieldreadonly="true" and one of its readonlyuser children
    /// names the logged-in user. The user attribute and Session["User"] are compared
    /// case-insensitively.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
      bool bResult = false;
      if(node.GetAttribute("fieldreadonly")=="true")
      {
        foreach (XmlNode child in node.ChildNodes)
        {
          if(child.Name.Length>=12 && child.Name.Substring(0,12).ToLower()=="readonlyuser")
            if(LayUtil.GetAttribute(child,"user").ToLower()==Session["User"].ToString().ToLower())
            {
              bResult = true;
              break;
            }
        }
      }
      return bResult;
    }
    /// <summary>
    /// Every user-facing error goes through this method. It shows the modal message dialog, and a
    /// later call on the same request replaces the earlier text.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
      this.lbMsg.Text = strMsg;
      dialogMsg.WindowState = DialogWindowState.Normal;
    }
    private string GetUserInputText(string strField)
    { 
      string strValue = "";
      Control ctrl = phCtrls;

      if(strField=="sys_siteid")
      {
        return sys_siteidH.Text;
      }
      if(strField=="sys_eclient_id")
      {
        return sys_eclient_idH.Text ;
      }
      if(strField=="sys_company_id")
      {
        if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
          return sys_company_idH.Text ;
      }
      if(htChildName[strField]!=null)
      {
        TextBox editor = (TextBox)ctrl.FindControl("text"+htChildName[strField].ToString());
        if(editor!=null)
          strValue = editor.Text;
        else
          strValue = GetValue(strField);
      }
      return strValue;
    }
    private string GetUserInputDD(string strField)
    { 
      string strValue = "";
      Control ctrl = phCtrls;
      if(htChildName[strField]!=null)
      {
        WebDropDown editor = (WebDropDown)ctrl.FindControl("dd"+htChildName[strField].ToString());
        if(editor!=null)
          strValue = editor.SelectedValue;
        else
          strValue = GetValue(strField);
      }
      return strValue;
    }
    private string GetUserInputDate(string strField)
    { 
      string strValue = "";
      Control ctrl = phCtrls;

      if(htChildName[strField]!=null)
      {
        WebDatePicker editor = (WebDatePicker)ctrl.FindControl("datepicker" + htChildName[strField].ToString());
        if(editor!=null)
          strValue = editor.Text;
        else
          strValue = GetValue(strField);
      }
      return strValue;
    }

    /// <summary>
    /// Reads the posted value for one element by rebuilding its control ID with the same prefixes
    /// LoadCtrl used. Site, client and company ids always come from the hidden boxes. It returns ""
    /// when no control was found.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
      string strField = child.InnerText;
      if(strField=="sys_siteid")
      {
        return sys_siteidH.Text;
      }
      if(strField=="sys_eclient_id")
      {
        return sys_eclient_idH.Text ;
      }
      if(strField=="sys_company_id")
      {
        return sys_company_idH.Text ;
      }

      string strValue = "";

      Control ctrl = phCtrls;
      if(child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="field")
      {
        if(child.Name.Length>=6 && child.Name.Substring(0,6).ToLower()=="fieldc")
        {
          Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrl.FindControl("dd"+child.Name);
          if(dd!=null)
              strValue = dd.SelectedValue;
        }
        else if(child.GetAttribute("htmleditor")=="true")
        {
          // The editor is looked up by the "html" prefix, so this branch depends on the ID that
          // LayUtil.CreateHTMLEditor gives it.
          Telerik.Web.UI.RadEditor html = (Telerik.Web.UI.RadEditor)ctrl.FindControl("html" + child.Name);
          if(html!=null)
            strValue = html.Content;
        }
        else if(DataDesignDA.GetFieldType("euser", child.InnerText)=="DateTime")
        {
          WebDatePicker editor = (WebDatePicker)ctrl.FindControl("datepicker" + child.Name);
          if(editor!=null)
              strValue = editor.Text;
          else
            strValue = GetValue(strField);
        }
        else
        {
          TextBox editor = (TextBox)ctrl.FindControl("text"+child.Name);
          if(editor!=null)
            strValue = editor.Text;
        }
      }
      else if(child.Name.Length>=4 && child.Name.Substring(0,4).ToLower()=="sys_")
      {
        if(child.InnerText=="sys_ntlmlogin"|| child.InnerText=="sys_autologin" || child.InnerText =="sys_blocksurvey" || child.InnerText =="sys_disabled")
        {
          Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrl.FindControl("dd"+child.Name);
          if(dd!=null)
            strValue = dd.SelectedValue;
        }
        else if(child.InnerText=="sys_cont_startdate" || child.InnerText=="sys_cont_enddate")
        {
          WebDatePicker editor = (WebDatePicker)ctrl.FindControl("datepicker" + child.Name);
          if(editor!=null)
            strValue = editor.Text;
        }
        else if(child.GetAttribute("htmleditor")=="true")
        {
          Telerik.Web.UI.RadEditor html = (Telerik.Web.UI.RadEditor)ctrl.FindControl("html"+child.Name);
          if(html!=null)
            strValue = html.Content;
        }
        else
        {
          TextBox editor = (TextBox)ctrl.FindControl("text"+child.Name);
          if(editor!=null)
            strValue = editor.Text;
        }
      }

      return strValue;
    }
    /// <summary>
    /// Validates the posted form in document order and stops at the first failure with a message.
    /// The checks are: a required, unique username; type and length checks from htCols and
    /// htColSize; and the userreq flag.
    /// </summary>
    private bool CheckInput()
    {
      foreach (XmlElement child in this.xmlForm.DocumentElement.ChildNodes)
      {
        String strVal = this.GetUserInput(child);
        //check required and unique
        if(child.InnerText == "sys_eusername")
        {
          if(strVal=="")
          {
            this.ShowMsg("username cannot be empty.");
            return false;
          }
          //this user may already exist in the database

          this.strNewPK = strVal;
          string oldpk = "";
          if(this.ViewState["sys_eusername"]!=null)
            oldpk = this.ViewState["sys_eusername"].ToString();
          // Uniqueness is checked only when the name differs from the key loaded with the page, so
          // an existing user can save without clashing with their own row.
          if(oldpk != strNewPK && UserDA.CheckExistEUser(strVal))
          {
            this.ShowMsg("You already have this username established.");
            return false;
          }
        }
        // This uses case-sensitive prefixes, unlike LoadCtrl. Only elements named sys_field* or
        // field* that have an htCols entry are type-checked.
        if((child.Name.Length>=9 && child.Name.Substring(0,9)=="sys_field")||(child.Name.Length>=5 && child.Name.Substring(0,5)=="field"))
        {
          if(htCols[child.InnerText]!=null)
          {
            string strType = htCols[child.InnerText].ToString();
            if(strType=="Integer")
            {
              if(strVal!="")
              {
                if(!LayUtil.IsNumeric(strVal))
                {
                  this.ShowMsg("You must enter a numeric value in the \"" + child.GetAttribute("caption") + "\" field.");
                  return false;
                }
                else
                {
                  int intVal;
                  // The value must fit between -10,000,000 and 10,000,000. For example, "20000000"
                  // passes IsNumeric but fails this range check.
                  if(!int.TryParse(strVal, out intVal) || intVal > 10000000 || intVal < -10000000)
                  {
                    this.ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + child.GetAttribute("caption") + "\" field.");
                    return false;
                  }
                }
              }
            }
            else if(strType=="Decimal")
            {
              if(strVal!="")
              {
                if(!LayUtil.IsNumeric(strVal))
                {
                  this.ShowMsg("You must enter a numeric value in the \"" + child.GetAttribute("caption") + "\" field.");
                  return false;
                }
              }
            }
            else if(strType=="Text")
            {
              string sLen = "";
              if(htColSize[child.InnerText] != null)
                sLen = htColSize[child.InnerText].ToString();
						
              // The column size limits the text length. For example, a size of "50" rejects 51
              // characters.
              if(LayUtil.IsNumeric(sLen) && strVal.Length > int.Parse(sLen))
              {
                this.ShowMsg("You can only enter a maximum of " + sLen + " characters in the \"" + child.GetAttribute("caption") + "\" field.");
                return false;
              }
            }
            
            //check required
            if(child.GetAttribute("userreq")=="true")
            {
              if(strVal=="")
              {
                this.ShowMsg("You must enter a value in the \"" + child.GetAttribute("caption") + "\" field.");
                return false;
              }
            }
          }
        }
      }
      return true;
    }
    /// <summary>
    /// Builds one INSERT from the definition, with column and value lists built side by side. An
    /// empty input becomes the NULL literal, and anything else becomes a parameter named after the
    /// element. showmessage is raised when exactly one of site and company was given.
    /// </summary>
    private SqlCommand GetInsCmd(ref bool showmessage)
    {
      bool bcompanyid=false;
      bool bsiteid=false;

      SqlCommand cmd = new SqlCommand();
      cmd.CommandText = "";
      cmd.CommandType = CommandType.Text;
		
      SqlParameter param;
		
      string strSql;
      bool firstrow = true;


      string sCompanyIDValue = "NULL";

      strSql = "INSERT INTO [euser] (";
      string strValues = " VALUES(";
      foreach (XmlElement i in this.xmlForm.DocumentElement.ChildNodes)
      {
        string strVal = this.GetUserInput(i);
        if(i.InnerText == "sys_eusername")
        {
          // The trimmed name becomes the page key here, so a later successful insert and the
          // redirect both use the new name. SaveData restores the empty key if the insert is
          // abandoned or fails.
          strVal = strVal.Trim();
          this.ViewState["sys_eusername"] = strVal;
        }
				

        // The company part of a site id is the text before the first slash. For example, "C1/S1"
        // gives "C1". It is used only when the form has no company column.
        if(i.InnerText == "sys_siteid" && strVal.Contains('/'))
        {
          string[] siteid = strVal.Split('/');
          sCompanyIDValue = siteid[0];
        }
        if((i.Name.Length>=9 && i.Name.Substring(0,9)=="sys_field")||(i.Name.Length>=5 && i.Name.Substring(0,5)=="field"))
        {
          if(!firstrow)
          {
            strSql = strSql + ",";
            strValues = strValues + ",";
          }
          firstrow = false;

          strSql = strSql + "[" + i.InnerText + "]";
          if(i.InnerText == "sys_siteid" && strVal !="")
          {
            bsiteid=true;
          }
          if(i.InnerText == "sys_company_id" && strVal !="")
          {
            bcompanyid=true;
          }


          // Empty values are written as SQL NULL without a parameter, so each parameter name
          // appears only when a value is present.
          if(strVal=="")
            strValues = strValues + "NULL";
          else
          {
            strValues = strValues +  "@" + i.Name;

            param = new SqlParameter();
            param.ParameterName = "@" + i.Name;
            param.Direction = ParameterDirection.Input;
            // DateTime columns are parsed into DateTime parameters. Other values go through
            // LayUtil.RplTm before being stored.
            if(DataDesignDA.GetFieldType("euser",i.InnerText)=="DateTime")
            {
              param.Value = DateTime.Parse(strVal);
            }
            else
              param.Value = LayUtil.RplTm(Application, strVal);//replace Team term

            cmd.Parameters.Add(param);
          }
        }
      }
      // Example: site "C1/S1" with an empty company sets showmessage, and SaveData then refuses
      // the insert.
      if((bsiteid && !bcompanyid)||(!bsiteid &&bcompanyid))
      {
        showmessage = true;
      }

      // When the definition has no company column, it is added from the site prefix, or as NULL
      // when the site had no slash. The test looks at the whole SQL text built so far.
      if(!strSql.Contains("sys_company_id"))
      {
        strSql = strSql + ",[sys_company_id]";
        if(sCompanyIDValue=="NULL")
          strValues = strValues + "," + sCompanyIDValue;
        else
        {
          strValues = strValues + ",@sys_company_id_site";
          param = new SqlParameter();
          param.ParameterName = "@sys_company_id_site";
          param.Direction = ParameterDirection.Input;
          param.Value = sCompanyIDValue;
          cmd.Parameters.Add(param);
        }
      }

      // New rows get sys_manualcreate = 1 unless the definition already writes that column.
      if(!strSql.Contains("sys_manualcreate"))
      {
        strSql = strSql + ",[sys_manualcreate]";
        strValues = strValues + ",1";
      }

      // The result looks like "INSERT INTO [euser] ([a],[b],[sys_company_id],[sys_manualcreate])
      // VALUES(@field1,NULL,NULL,1)".
      strSql = strSql + ")" + strValues + ")";

      cmd.CommandText = strSql;
      return cmd;
    }
    /// <summary>
    /// Builds the UPDATE for an existing user. It first makes sure the user's site exists in the
    /// site table, inserting it through InsertSite when the lookup finds no row.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
      SqlCommand cmd = new SqlCommand();
      cmd.CommandText = "";
      cmd.CommandType = CommandType.Text;
		
      SqlParameter param;
		
      if(Session["siteID"] != "" && Session["siteID"] != null)
      if(Session["siteID"].ToString().Contains("'"))
      {
        // Single quotes in the session site id are doubled before it is put into the lookup text.
        // The stored session value changes too, and InsertSite later uses it.
        Session["siteID"] = Session["siteID"].ToString().Replace("'", "''");
      }
      DataSet ds;
      string strapiSitesSql = "Select *from [site] where sys_siteid='" + Session["siteID"] + "'";
      ds = LayUtilDA.GetDSSQL(strapiSitesSql);
      // A site row is created only for a non-empty site id that the lookup did not find.
      if(ds.Tables[0].Rows.Count <= 0 && Convert.ToString(Session["siteID"]) != "")
        LayUtilDA.RunSqlCmd(InsertSite());


      bool firstrow = true;

      string strSql = "UPDATE [euser] SET ";
      foreach (XmlElement i in this.xmlForm.DocumentElement.ChildNodes)
      {
        // The username is never in the SET list, because it identifies the row in the WHERE
        // clause.
        if(i.InnerText == "sys_eusername")
          continue;
        string strVal = this.GetUserInput(i);
        // An empty password is left out, which keeps the stored password. This matters because the
        // password box never comes back prefilled.
        if(i.InnerText == "sys_euserpwd" && strVal == "")
          continue;
        if((i.Name.Length>=9 && i.Name.Substring(0,9)=="sys_field")||(i.Name.Length>=5 && i.Name.Substring(0,5)=="field"))
        {
          if(!firstrow)
          {
            strSql = strSql + ",";
          }
          firstrow = false;

          if(strVal=="")
            strSql = strSql + "[" + i.InnerText + "]=NULL";
          else
          {
            strSql = strSql + "[" + i.InnerText + "]=@" + i.Name;
            param = new SqlParameter();
            param.ParameterName = "@" + i.Name;
            param.Direction = ParameterDirection.Input;
            if(DataDesignDA.GetFieldType("euser",i.InnerText)=="DateTime")
            {
              param.Value = DateTime.Parse(strVal);
            }
            else
              param.Value = LayUtil.RplTm(Application, strVal);//replace Team term
            cmd.Parameters.Add(param);
          }
        }
      }

      // The row is found by the key captured on first load, not by anything posted on the form.
      strSql = strSql + " WHERE [sys_eusername]=@sys_eusername";
      param = new SqlParameter();
      param.ParameterName = "@sys_eusername";
      param.Direction = ParameterDirection.Input;
      param.Value = this.ViewState["sys_eusername"].ToString();
      cmd.Parameters.Add(param);

      cmd.CommandText = strSql;
      return cmd;
    }
    /// <summary>
    /// Builds the site insert from Session["siteID"], using the text before the first slash as the
    /// company. For example, "C1/S1" gives values ('C1/S1','C1'), and an id with no slash repeats
    /// the whole id.
    /// </summary>
    private SqlCommand InsertSite()
    {
      SqlCommand cmd = new SqlCommand();
      cmd.CommandText = "";
      cmd.CommandType = CommandType.Text;
      string strSql = "";
      string siteid = (string)Session["siteID"].ToString();
      string[] str;
      string str1;
      str = siteid.Split('/');
      str1 = str[0];
      strSql = "INSERT INTO [site] (sys_siteid,sys_company_id) values ('" + Session["siteID"].ToString() + "','" + str1 + "')";

      cmd.CommandText = strSql;
      return cmd;
    }
    /// <summary>
    /// Inserts when the page key is empty and updates otherwise. It returns whether the command
    /// ran.
    /// </summary>
    private bool SaveData(ref bool showmessage)
    {
      SqlCommand cmd = null;

      string strOldPK = "" ;
      if(ViewState["sys_eusername"]!=null)
        strOldPK =  ViewState["sys_eusername"].ToString();

      if(strOldPK=="")//new record
      {
        // The duplicate check is repeated here against strNewPK, which CheckInput set just before.
        if(EUserDA.CheckExistEUser(strNewPK))
        {
          this.ShowMsg("You already have this username established.");
          return false;
        }
        cmd = GetInsCmd(ref showmessage);
        
        if(showmessage)
        {
          // GetInsCmd already replaced the key with the typed name. Putting back the empty key
          // keeps the next save on the insert path instead of updating a row that was never
          // created.
          this.ViewState["sys_eusername"] = strOldPK;
          this.ShowMsg("You can not create a user with company and no site.");
          return false;
        }
        bool bresult = LayUtilDA.RunSqlCmd(cmd);
        if(bresult)
        {
          // After a successful insert, UserDA.AddReqClass2NewEndUser runs for the new key.
          UserDA.AddReqClass2NewEndUser(ViewState["sys_eusername"].ToString());
        }
        else
          this.ViewState["sys_eusername"] = strOldPK;
        return bresult;
      }
      else
      {
        cmd = GetUpdCmd();
        return LayUtilDA.RunSqlCmd(cmd);
      }
    }


    /// <summary>
    /// Runs validation, then decides whether to save based on how the site and company relate. It
    /// returns false when validation, the consistency check or the save fails.
    /// </summary>
    private bool SaveEUserData()
    {
      if(!this.CheckInput())
        return false;

      bool bSaveResult = false;
      bool showmessage = false;

      string strcompany = sys_siteidH.Text;
      string [] arrresult;
      string result,result1;
      arrresult= strcompany.Split('/');
      // The company part of the chosen site id. For example, hidden site "C1/S1" gives "C1"; a
      // site id with no slash gives the whole id.
      result = arrresult[0];
		
      result1 = "sys_company_id";
      // Site and company are compared only when company level is enabled and the form showed a
      // company field on first load.
      if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && result1 == Session["CompIDExist"].ToString())
      {
        if (result != "")
        {
          // Example: site "C1/S1" with company "C1" saves, while company "C2" is refused as a
          // mismatch.
          if (result == sys_company_idH.Text)
          {
            bSaveResult = this.SaveData(ref showmessage);
            if (showmessage) { this.ShowMsg("You can not create a user with company and no site."); }
            else if (!bSaveResult) { this.ShowMsg("Failed to save data."); }
          }
          else
            this.ShowMsg("Site ID does not belongs to the company ID");
        }
        else
        {
          bSaveResult = this.SaveData(ref showmessage);
          if (showmessage) { this.ShowMsg("You can not create a user with company and no site."); }
          else if (!bSaveResult) { this.ShowMsg("Failed to save data."); }
			}
      }

      // When the form had no company field, the data is saved without any site/company consistency
      // check.
      if (Session["CompIDExist"].ToString() == "")
      {
        bSaveResult = this.SaveData(ref showmessage);
        if (showmessage) { this.ShowMsg("You can not create a user with company and no site."); }
        else if (!bSaveResult) { this.ShowMsg("Failed to save data."); }
      }
      return bSaveResult;
    }

    private void InsertReqClasses(DataSet objDS)
    {
      string strVal;
      SqlCommand cmd;
      SqlParameter param;

      foreach(DataRow objRS in objDS.Tables[0].Rows)
        {
          strVal = objRS["sys_requestclass_id"].ToString();
          cmd = new SqlCommand();
          cmd.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
          cmd.CommandType = CommandType.Text;
			  
          param = new SqlParameter();
          param.ParameterName = "@strUser";
          param.Direction = ParameterDirection.Input;
          param.Value = this.strNewPK;
          cmd.Parameters.Add(param);
			  
          param = new SqlParameter();
          param.ParameterName = "@strReqClass";
          param.Direction = ParameterDirection.Input;
          param.Value = strVal;
          cmd.Parameters.Add(param);
			  
          LayUtilDA.RunSqlCmd(cmd);
        }    
    }

    private DataSet GetNewUserReqClasses()
    {
      string strSql = "select sys_requestclass_id from requestclass where sys_requestclass_neweuser=1";
      return LayUtilDA.GetDSSQL(strSql);
    }

    /// <summary>
    /// Return target for the back link and for the redirect after saving. From the manage screen
    /// with NewEndUser set, it appends a search. For example, "list.aspx?mode" becomes
    /// "list.aspx?mode=&amp;searcheuser=u1"; with no stored URL it returns "UGEUser.aspx".
    /// </summary>
    private string GetListURL()
    {
      if(Session["EUserInfoBack"]!=null)
      {
        string strUrl = Session["EUserInfoBack"].ToString();
        string strScreen = System.Convert.ToString(Session["MngEndUser"]);
        if (strScreen == "MngEuser")
        {
          if (Session["NewEndUser"] != null)
          {
            strUrl += "="+"&searcheuser="+Session["NewEndUser"].ToString();             
          }
        }
        return strUrl;
      }
      else
        return "UGEUser.aspx";
    }
    
    /// <summary>
    /// The licence check is repeated at save time, because the check in Page_Load ran only when the
    /// page was first opened.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    { 
      // Added Check for Users here to be less than Customer Licenses
      if(this.ViewState["sys_eusername"].ToString() == "")
      {
        if (!LicenseDA.AddNewEUser(this.Application))
        {
          this.ShowMsg("Cannot create new " + this.Application["appenduserterm"] + " because the " + this.Application["appenduserterm"] + " license limit has been reached.");
          return;
        }
      }
      if(this.SaveEUserData())
      {
        // The saved name is put in the session so the list page can search for it.
        Session["NewEndUser"] = "";
        Session["NewEndUser"] = this.ViewState["sys_eusername"].ToString();
        // Response.Redirect with the default ending stops the request here. The line below
        // therefore runs only when saving did not succeed.
        Response.Redirect(GetListURL());
      }

      Session["Eusernamedoc"] = "";
    }
    /// <summary>
    /// Keeps the newly typed username so that btnUpload_Click can put attachments in that user's
    /// folder.
    /// </summary>
    private void ctrl_TextChanged(object sender, EventArgs e)
    {
      Session["SecndEuserdoc"] = ((TextBox)sender).Text;

    }
    /// <summary>
    /// Stores an uploaded attachment in the folder of the user being edited. It first refuses the
    /// listed script and executable extensions, compared after trimming, removing trailing dots and
    /// lower-casing.
    /// </summary>
    protected void btnUpload_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      string strFile = this.fuMain.FileName;

      string strExt = (LayUtil.GetFileExt(strFile) ?? "").Trim().TrimEnd('.').ToLowerInvariant();
      string[] arrBlockedExt = { "dll", "hta", "exe", "vbs", "asp", "aspx", "js", "ashx", "asmx", "asax", "ascx", "axd", "config", "cshtml", "vbhtml", "shtml", "shtm", "stm", "cer", "cdx", "asa", "svc", "soap", "rem", "master", "xamlx" };
      if(arrBlockedExt.Contains(strExt))
      {
        this.lbMSGAttach.Text = "You are not permitted to upload illegal file types.";
        return;
      }

      try
      {
        string strUser;
        // Picks the folder name: by default the username kept on first load. When that entry is
        // the placeholder, the value recorded by ctrl_TextChanged is used if it differs.
        if (Session["Eusernamedoc"] == "NewUser")
        {
          if (Session["SecndEuserdoc"] != null)
          {
            if (Session["SecndEuserdoc"] == Session["Eusernamedoc"])
            {
              strUser = Session["Eusernamedoc"].ToString();
            }
            else
            {
              strUser = Session["SecndEuserdoc"].ToString();
            }
          }
          else
            strUser = Session["Eusernamedoc"].ToString();
        }
        else
          strUser = Session["Eusernamedoc"].ToString();

        // Only the bare file name is kept, dropping any client path. An empty name is refused
        // together with an unusable user name.
        strFile = System.IO.Path.GetFileName(strFile);
        if (!IsUserFolderName(strUser) || strFile == "")
        {
          this.lbMSGAttach.Text = "Failed to upload attachment.";
          return;
        }
        // The target path comes from RequestDA.GetEndUserFileFullPath. Any failure while saving
        // shows the same attachment error.
        fuMain.SaveAs(RequestDA.GetEndUserFileFullPath(strUser, strFile));
      }
      catch
        {
          this.lbMSGAttach.Text = "Failed to upload attachment.";
          return;
        }

      // The upload dialog is closed only after a successful save.
      this.dialogInfo.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Refuses rooted names and any ".." segment, split on both slash kinds. For example, "C:\x"
    /// and "a/../b" fail, while "u1" passes.
    /// </summary>
    private static bool IsUserFolderName(string strUser)
    {
      if (System.IO.Path.IsPathRooted(strUser))
        return false;
      foreach (string part in strUser.Split('/', '\\'))
      {
        if (part.Trim() == "..")
          return false;
      }
      return true;
    }
    /// <summary>
    /// Fills a drop-down with an empty first item followed by the items of the named list. For a
    /// new user, a row with a non-empty isdefault is selected, and the last such row wins. For an
    /// existing user the selection is cleared so the caller can apply the stored value.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList,bool bEmpty)
    {
      //insert a new item
      DataSet objDS = LibComboDA.GetSubItemList(strList);
      DropDownItem objItem = new DropDownItem ("", "");
      dd.Items.Add(objItem);

      if(objDS!=null && objDS.Tables.Count>0)
      {
        foreach(DataRow r in objDS.Tables[0].Rows)
        {
          objItem = new DropDownItem (r["listitem"].ToString(), r["listitem"].ToString());
          dd.Items.Add(objItem);
          
          if(this.ViewState["sys_eusername"].ToString()=="" && r["isdefault"].ToString()!="")
          {
            dd.SelectedValue = r["listitem"].ToString();
          }
        }
        if(this.ViewState["sys_eusername"].ToString()!="")
          dd.SelectedValue = "";
      }
    }
    /// <summary>
    /// Returns the stored value of a column as a string. When no row was loaded, it returns
    /// new-user defaults instead: "NewUser" for the username, which is also copied into
    /// sys_eusername_idH, "0" for the four flag columns, and "" otherwise.
    /// </summary>
    public string GetValue(String strField)
    {
      if(dsOldValue ==null || dsOldValue.Tables.Count<=0 || dsOldValue.Tables[0].Rows.Count<=0)
      {
        string strReturn = "";

        switch(strField)
        {
          case "sys_eusername":
            strReturn = "NewUser";
            this.sys_eusername_idH.Text = strReturn;
            break;
          case "sys_ntlmlogin":
          case "sys_autologin":
          case "sys_blocksurvey":
          case "sys_disabled":
            strReturn = "0";
            break;
          default:
            strReturn = "";
            break;
        }

        return strReturn;
      }
      else
      {
        try
        {
          DataRow dr = dsOldValue.Tables[0].Rows[0];
          // A DBNull value converts to "". An unknown column name throws, and the catch below
          // returns "".
          string strOldVal = dr[strField].ToString();

          return strOldVal;
        }
        catch
        {
          return "";
        }
      }
    }
}
