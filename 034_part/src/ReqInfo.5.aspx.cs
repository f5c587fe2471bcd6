/*
 * Builds the content tabs of a request detail page from XML layout nodes held in htTabNode, keyed
 * by their tab order as a string. AddTabs walks the order numbers upward and makes one
 * ContentTabItem per node. The problem and solution description nodes become an HTML editor or a
 * multi-line text box; each such control is recorded in the shared script buffer sbTxt under the
 * running index nLen. The named button nodes become task, history, attachment, comment, callback,
 * cost and link tabs; most of these move a grid out of the phDG placeholder into the tab and then
 * call the matching Update*List method. The lookup tables htTabs, htTabText and htTabName are
 * rebuilt on each call, keyed by a short word per tab kind.
 */
using System;
using System.Data;
using System.Xml;
using System.Security.Principal;
using System.Security.Cryptography;
using System.DirectoryServices;

using System.Drawing;
using System.Web;
using System.Web.SessionState;
 
using System.Web.Security;
using System.Collections;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;

using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;

using Telerik.Web.UI;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
	/// <summary>
	/// Fills tab with one ContentTabItem per layout node, in tab order. It needs htTabNode,
	/// htColSize, sbTxt, nLen, ViewState["sys_request_id"] and ViewState["field"] to be set before
	/// it runs. It also relies on the grids being present in phDG.
	/// </summary>
	private void AddTabs(WebTab tab)
	{
		// Add tabs accounding to the control's order
		int nCtrl = 0;
    // A byte, so the scan below can look at order numbers 0 to 254 at most.
    byte nTabOrder = 0;

		// All four tables are replaced here, so entries from an earlier call do not survive.
		htTabOrders = new Hashtable();		
		htTabs = new Hashtable();	// hashtable that maps key words into tab contents
		htTabText = new Hashtable();// hashtable that maps key words into tab headers
    htTabName = new Hashtable(); // hashtable that maps key words into tab field names

    // nCtrl counts only nodes that were found, so gaps in the order numbers do not end the loop
    // early. For example, with nodes at orders "0", "2" and "5" (Count 3), orders 1, 3 and 4 are
    // passed over, and the loop stops after order 5 once nCtrl reaches 3.
    while (nCtrl < htTabNode.Count && nTabOrder < 255)
		{
			// A gap in the order numbers advances only nTabOrder, not nCtrl.
			if (htTabNode[nTabOrder.ToString()] == null)
      {
        nTabOrder++;
				continue;
      }
      // The element name (such as sys_button3) picks the tab kind, while InnerText carries the
      // field name or the tab caption.
      XmlNode xnTemp = (XmlNode)htTabNode[nTabOrder.ToString()];

      // When the apprpclevel setting is not "true", the links node is consumed without creating a
      // tab. nCtrl still advances, so the loop can still end.
      if (SysDA.GetSettingValue("apprpclevel",Application) != "true" && xnTemp.Name == "sys_button14")
      {
        nTabOrder++;
        nCtrl++;
        continue;
      }

			// Maps the index the new tab is about to take to its layout order. Tabs.Count is read
			// before Add, so for orders 0, 2 and 5 this gives "0"→"0", "1"→"2", "2"→"5".
			htTabOrders[tab.Tabs.Count.ToString()] = nTabOrder.ToString();
			ContentTabItem tp = new ContentTabItem();
			tab.Tabs.Add(tp);

      // Hidden by default; only the description tabs switch to Auto below.
      tp.ScrollBars = ContentOverflow.Hidden;

			// put a text box or HTML editor in the first control
      if (xnTemp.InnerText == "sys_problemdesc" || xnTemp.InnerText == "sys_solutiondesc")
      {
        // Description tabs take their caption from the node's caption attribute. The other tab
        // kinds get text from RplTm or from code outside this method.
        tp.ScrollBars = ContentOverflow.Auto;
        tp.Text = LayUtil.GetAttribute(xnTemp, "caption");
        // Loads the current value of the field named by InnerText; it becomes the editor or text
        // box content.
        string strContent = GetValue(xnTemp.InnerText);
        // Clients for which IsiPhone() is true take the plain text box branch further down.
        if (!IsiPhone())
        {
          // The htmleditor attribute chooses between a RadEditor and a multi-line text box on
          // other clients.
          if (LayUtil.GetAttribute(xnTemp, "htmleditor") == "true")
          {
            HtmlTable htTab = new HtmlTable();
            HtmlTableRow htRow = new HtmlTableRow();
            HtmlTableCell hdgCell = new HtmlTableCell();

            htTab.Width = "100%";

            htRow.Cells.Add(hdgCell);

            HyperLink imgShowHide = new HyperLink();
            imgShowHide.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
            imgShowHide.ToolTip = "Show/Hide Tools";

            // The link ID is built from the node name, so the problem and solution tabs get
            // different IDs.
            imgShowHide.ID = "hl" + xnTemp.Name;

            hdgCell.Align = "right";
            hdgCell.Height = "16px";
            hdgCell.Controls.Add(imgShowHide);

            htTab.Controls.Add(htRow);

            htRow = new HtmlTableRow();
            hdgCell = new HtmlTableCell();
            hdgCell.Width = "100%";  
            htRow.Cells.Add(hdgCell);

            // LayUtil creates the editor from the node. OnClientCommandExecuting names a
            // client-side function that handles editor commands.
            RadEditor edtTemp = LayUtil.CreateHTMLEditorInTab(this.Page, xnTemp);
            edtTemp.OnClientCommandExecuting = "OnClientCommandExecuting";
            if (IsiPhone())
            {
              edtTemp.EditModes = EditModes.Html;
            }

            // The editor shows the value loaded above, and resizing is turned off inside the
            // fixed-size tab.
            edtTemp.Content = strContent;
            edtTemp.EnableResize = false;

            hdgCell.VAlign = "top";
            hdgCell.Controls.Add(edtTemp);

            htTab.Controls.Add(htRow);

            tp.Controls.Add(htTab);

            // Writes script that puts this control into slot nLen of the parallel client arrays
            // arrCtrlID, arrClientID, arrCtrlType and arrCtrlSize. For example, with nLen at 2 the
            // first part reads arrCtrlID[2]='sys_problemdesc';. ClientID is read after the editor
            // has been added to the tree.
            sbTxt.Append("arrCtrlID[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append(xnTemp.InnerText);
            sbTxt.Append("';");

            sbTxt.Append("arrClientID[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append(edtTemp.ClientID);
            sbTxt.Append("';");

            sbTxt.Append("arrCtrlType[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append("HTML");
            sbTxt.Append("';");

            // Only the HTML editor branch writes arrCtrlSize; the text box branches leave that
            // slot unset. The size comes from htColSize, looked up by the field name.
            sbTxt.Append("arrCtrlSize[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append(htColSize[xnTemp.InnerText].ToString());
            sbTxt.Append("';");

            // Moves to the next free slot so the next registered control does not overwrite this
            // one.
            nLen++;

            // Keeps a reference to each editor in the edtProblem or edtSolution field, chosen by
            // which description field this is.
            if (xnTemp.InnerText == "sys_problemdesc")
            {
              edtProblem = edtTemp;
            }
            else if (xnTemp.InnerText == "sys_solutiondesc")
            {
              edtSolution = edtTemp;
            }

            // The pencil link calls the client function Show_HTMLTools with the editor's client ID
            // to show or hide its toolbar.
            imgShowHide.NavigateUrl = "javascript:Show_HTMLTools(this, '" + edtTemp.ClientID + "')";
          }
          else
          {
            // create a text box
            TextBox txtTemp = new TextBox();

            // The ID is built from the node name, so the two description boxes stay distinct.
            txtTemp.ID = "text" + xnTemp.Name;
            txtTemp.Font.Name = LayUtil.GetAttribute(xnTemp, "font-family");
            txtTemp.Font.Size = new FontUnit(LayUtil.GetAttribute(xnTemp, "font-size") + "px");
            txtTemp.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xnTemp, "color"));

            txtTemp.Width = new Unit("99.5%");
            txtTemp.TextMode = TextBoxMode.MultiLine;
            // Fits the box inside the tab by taking 32 pixels off the tab control's height. A
            // 400px tab gives "368px".
            txtTemp.Height = new Unit((((WebControl)tab).Height.Value - 32).ToString() + "px");

            txtTemp.Style["overflow"] = "auto";
            txtTemp.Style["position"] = "relative";

            // Strips '<' and '>' as the user types.
            txtTemp.Attributes.Add("onkeyup", "javascript:this.value=this.value.replace(/[<>]/g,'');");

            // The loaded value is placed as-is; the key-up handler above removes angle brackets
            // only while the user types.
            txtTemp.Text = strContent;

            // The column size for the field limits input length. Values that LayUtil.IsNumeric
            // rejects leave MaxLength unset.
            string strColSize = htColSize[xnTemp.InnerText].ToString();
            if (LayUtil.IsNumeric(strColSize))
            {
              // Any int.Parse failure is swallowed, so MaxLength keeps its default and input
              // length is not limited.
              try
              {
                txtTemp.MaxLength = int.Parse(strColSize);
              }
              catch
              { }
            }

            tp.Controls.Add(txtTemp);


            // Registers the text box in the client arrays with type TEXTBOX and no arrCtrlSize
            // entry.
            sbTxt.Append("arrCtrlID[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append(xnTemp.InnerText);
            sbTxt.Append("';");

            sbTxt.Append("arrClientID[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append(txtTemp.ClientID);
            sbTxt.Append("';");

            sbTxt.Append("arrCtrlType[");
            sbTxt.Append(nLen.ToString());
            sbTxt.Append("]='");
            sbTxt.Append("TEXTBOX");
            sbTxt.Append("';");

            // Advances the shared slot counter, as in the editor branch.
            nLen++;
          }
        }
        else
        {
          // On this branch no HTML editor is offered, and the text box gets no key-up handler that
          // strips angle brackets.
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htTab.Width = "100%";

          htCommRow.Cells.Add(htCommCell);
          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();
          htCommCell.Width = "100%";

          htCommRow.Cells.Add(htCommCell);
          htTab.Controls.Add(htCommRow);

          //add table to the control
          tp.Controls.Add(htTab);

          //Create new text box
          TextBox txtTemp = new TextBox();

          // Same styling and sizing as the desktop text box: node font and colour, 99.5% width,
          // tab height less 32px.
          txtTemp.ID = "text" + xnTemp.Name;
          txtTemp.Font.Name = LayUtil.GetAttribute(xnTemp, "font-family");
          txtTemp.Font.Size = new FontUnit(LayUtil.GetAttribute(xnTemp, "font-size") + "px");
          txtTemp.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xnTemp, "color"));

          txtTemp.Width = new Unit("99.5%");
          txtTemp.TextMode = TextBoxMode.MultiLine;
          txtTemp.Height = new Unit((((WebControl)tab).Height.Value - 32).ToString() + "px");

          txtTemp.Style["overflow"] = "auto";
          txtTemp.Style["position"] = "relative";

          txtTemp.Text = strContent;

          // The same column-size rule and swallowed parse failure as above.
          string strColSize = htColSize[xnTemp.InnerText].ToString();
          if (LayUtil.IsNumeric(strColSize))
          {
            try
            {
              txtTemp.MaxLength = int.Parse(strColSize);
            }
            catch
            { }
          }

          //Add text box into the tab
          tp.Controls.Add(txtTemp);

          // Registered with type TEXTBOX under slot nLen, like the desktop text box.
          sbTxt.Append("arrCtrlID[");
          sbTxt.Append(nLen.ToString());
          sbTxt.Append("]='");
          sbTxt.Append(xnTemp.InnerText);
          sbTxt.Append("';");

          sbTxt.Append("arrClientID[");
          sbTxt.Append(nLen.ToString());
          sbTxt.Append("]='");
          sbTxt.Append(txtTemp.ClientID);
          sbTxt.Append("';");

          sbTxt.Append("arrCtrlType[");
          sbTxt.Append(nLen.ToString());
          sbTxt.Append("]='");
          sbTxt.Append("TEXTBOX");
          sbTxt.Append("';");

          nLen++;
        }
      }
      else
      {
        //set tabs for working schedule, history, attachments, comments, callbacks, costs and links

        string tabImg = LayUtil.GetAttribute(xnTemp, "tabimage");
        // An empty tabimage attribute leaves the tab without an icon or tooltip.
        if (tabImg != "")
        {
          tp.ImageUrl = tabImg;
					tp.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xnTemp, "tabimagetitle"));
        }


        // Each following branch is chosen by element name; a name not listed here still gets an
        // empty tab with colour and selection applied below.
        if (xnTemp.Name == "sys_button3")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          //Create a image button, to add a new working schedule
          ImageButton btnAddTask = new ImageButton();
          btnAddTask.Style["Cursor"] = "pointer !important";
          btnAddTask.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; ;

          
          // With bAllowChange set, the add button posts back to a server handler. Otherwise client
          // script runs CheckAllowed and goes straight to TaskInfo.aspx with this field and the
          // request id. In both cases return false stops the image's default submit.
          if (bAllowChange)
          {
            btnAddTask.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAddTask.Click += new ImageClickEventHandler(btnAddTask_Click);
          }
          else
            btnAddTask.OnClientClick = "CheckAllowed(this);document.location='TaskInfo.aspx?from=req&field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"] + "'; return false;";

          // The tooltip uses the application's term for an action, read from
          // Application["appactionterm"].
          btnAddTask.ToolTip = "Add " + Application["appactionterm"];

          btnAddTask.ID = "btnAddTask";

          htCommCell.Align = "right";
          htCommCell.Controls.Add(btnAddTask);
          // Registering with the ScriptManager makes this button do a full postback rather than a
          // partial one.
          ScriptManager1.RegisterPostBackControl(btnAddTask);

          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          dgTask.Visible = true;
          // The task grid is taken out of the phDG placeholder and put into this tab's second row,
          // so it has a single parent.
          phDG.Controls.Remove(dgTask);
          htCommCell.Controls.Add(dgTask);
          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          // Later code finds this tab, its caption and its field name under the key "task".
          // Captions go through LayUtil.RplTm.
          htTabs["task"] = tp;
					htTabText["task"] = LayUtil.RplTm(Application, xnTemp.InnerText);
          htTabName["task"] = xnTemp.Name;
          // Fills the task grid now that it sits in the tab.
          UpdateTaskList();
        }
        else if (xnTemp.Name == "sys_button5")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          // The history filter starts with a "(None)" item whose value is empty, followed by one
          // item per column of the request table.
          WebDropDown ddField = new WebDropDown();
          DropDownItem ddItem = new DropDownItem("(None)", "");
          ddField.Items.Add(ddItem);

          // A null DataSet or one with no tables leaves only the "(None)" item.
          DataSet dsCol = DataDesignDA.GetTblCol("request");
          if (dsCol != null && dsCol.Tables.Count > 0)
          {
            foreach (DataRow drTemp in dsCol.Tables[0].Rows)
            {
              ddItem = new DropDownItem(drTemp["ColName"].ToString(), drTemp["ColName"].ToString());
              ddField.Items.Add(ddItem);
            }
          }

          ddField.EnableDropDownAsChild = false;  //allows dd list to overlay dg list above
					((WebControl)ddField).Style["z-index"] = "20000"; //allows dd list to overlay dg list above
          ((WebControl)ddField).Width = new Unit("240px");
          // Changing the selected column posts back to ddField_ValueChanged.
          ddField.AutoPostBackFlags.ValueChanged = AutoPostBackFlag.On;
          ddField.ValueChanged += new DropDownValueChangedEventHandler(ddField_ValueChanged);
          ddField.DisplayMode = DropDownDisplayMode.DropDown;

          htCommCell.Align = "right";
          htCommCell.Controls.Add(ddField);
          htTab.Controls.Add(htCommRow);


          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          dgHistory.Visible = true;
          phDG.Controls.Remove(dgHistory);
          htCommCell.Controls.Add(dgHistory);
          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          htTabs["history"] = tp;
					htTabText["history"] = LayUtil.RplTm(Application, xnTemp.InnerText);
          htTabName["history"] = xnTemp.Name;
          // Loads the history using the dropdown's current selected value as the filter.
          UpdateHistoryList(ddField.SelectedValue);
				  tp.Text = LayUtil.RplTm(Application, xnTemp.InnerText);
        }
        else if (xnTemp.Name == "sys_button6")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          //Create a image button to add a new attachment
          ImageButton btnAttach = new ImageButton();
          btnAttach.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; ;
          btnAttach.Style["Cursor"] = "pointer !important";

          if (bAllowChange)
          {
            btnAttach.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAttach.Click += new ImageClickEventHandler(btnAttach_Click);
          }
          else
          {
            btnAttach.OnClientClick = "CheckAllowed(this);document.location='ReqAttach.aspx?field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"] + "'; return false;";
          }

          btnAttach.ID = "btnAttach";
          btnAttach.ToolTip = "Add Attachment";
          htCommCell.Controls.Add(btnAttach);

          //Register btnAttachment as a postback control
          ScriptManager1.RegisterPostBackControl(btnAttach);

          htCommCell.Align = "right";
          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          dgAttach.Visible = true;
          // End users lose the Delete column when the appenduserattachdelete setting is "false".
          // The null check covers grids that have no Delete column.
          if (Session["Role"].ToString() == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
          {
            TemplateDataField tdfDelete = (TemplateDataField)dgAttach.Columns["Delete"];
            if (tdfDelete != null)
              dgAttach.Columns.Remove(tdfDelete);
          }
          phDG.Controls.Remove(dgAttach);
          htCommCell.Controls.Add(dgAttach);
          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          htTabs["attach"] = tp;
					htTabText["attach"] = LayUtil.RplTm(Application, xnTemp.InnerText);
          htTabName["attach"] = xnTemp.Name;
          UpdateAttachList();

          // Stores a return URL that brings the user back to this request with this tab's field
          // name.
          Session["ButtonBack"] = "ReqInfo.aspx?field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"];
        }
				else if (xnTemp.Name == "sys_button7")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

					// The commenthtmleditor attribute is kept in strCommentHtml and passed on to
					// ReqCommtInfo.aspx as CommentHTML.
					strCommentHtml = LayUtil.GetAttribute(xnTemp, "commenthtmleditor");

          htCommRow.Cells.Add(htCommCell);


          //Create a image button to add a new comment
          ImageButton btnAddCommnt = new ImageButton();
          // The expand-all button only runs the client function expandall and returns false, so it
          // never posts back.
          ImageButton btnexpandall = new ImageButton();
          btnAddCommnt.Style["Cursor"] = "pointer !important";
          btnAddCommnt.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; ;

          btnexpandall.Style["Cursor"] = "pointer !important";
          btnexpandall.ImageUrl = "Application_Images/16x16/expandall-16.png"; ;
          btnexpandall.OnClientClick = "javascript:expandall();return false;";
          btnexpandall.Style.Add("margin-left", "8px");
          btnexpandall.Style.Add("margin-right", "8px");
          if (bAllowChange)
          {
            btnAddCommnt.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAddCommnt.Click += new ImageClickEventHandler(btnAddCommnt_Click);
          }
          else
            btnAddCommnt.OnClientClick = "CheckAllowed(this);document.location='ReqCommtInfo.aspx?from=req&field=" + xnTemp.Name + "&CommentHTML=" + strCommentHtml + "&sys_request_id=" + (string)this.ViewState["sys_request_id"] + "'; return false;";

          btnAddCommnt.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
          
          btnAddCommnt.ToolTip = "Add " + Application["appcommentterm"];

					btnAddCommnt.ID = "btnAddCommnt";
          btnexpandall.ID = "btnexpandall";

          htCommCell.Align = "right";
          htCommCell.Controls.Add(btnAddCommnt);
          htCommCell.Controls.Add(btnexpandall);

          //Register btnAddCommnt as a postback control
          ScriptManager1.RegisterPostBackControl(btnAddCommnt);
          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();
          // The empty content cell is kept in the hdgCommCell field. Unlike the other tabs, no
          // grid is moved into the comment tab here.
          hdgCommCell = htCommCell;
					
          htCommRow.Cells.Add(htCommCell);

          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          htTabs["comment"] = tp;
					htTabText["comment"] = LayUtil.RplTm(Application, xnTemp.InnerText);
					htTabName["comment"] = xnTemp.Name;
          // Runs after the cell and the tab are built.
          UpdateCommntList();
        }
        else if (xnTemp.Name == "sys_button12")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          //Create a button to add a new callback
          ImageButton btnAddCallback = new ImageButton();
          btnAddCallback.Style["Cursor"] = "pointer !important";
          btnAddCallback.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; ;

          if (bAllowChange)
          {
            btnAddCallback.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAddCallback.Click += new ImageClickEventHandler(btnAddCallback_Click);
          }
          else
            btnAddCallback.OnClientClick = "CheckAllowed(this);document.location='ReqCallbackInfo.aspx?from=req&field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"] + "'; return false;";

          btnAddCallback.ToolTip = "Add Callback";

          btnAddCallback.ID = "btnAddCallback";

          htCommCell.Align = "right";
          htCommCell.Controls.Add(btnAddCallback);
          //Register btnAddCallback as a postback control
          ScriptManager1.RegisterPostBackControl(btnAddCallback);
          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          dgCallback.Visible = true;
          phDG.Controls.Remove(dgCallback);
          htCommCell.Controls.Add(dgCallback);
          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          htTabs["callback"] = tp;
					htTabText["callback"] = LayUtil.RplTm(Application, xnTemp.InnerText);
          htTabName["callback"] = xnTemp.Name;
          UpdateCallbackList();

          // The callback return URL adds back=true, unlike the attachment and link return URLs.
          Session["CallbackBack"] = "ReqInfo.aspx?back=true&field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"];
        }
        else if (xnTemp.Name == "sys_button13")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htCommRow = new HtmlTableRow();
          HtmlTableCell htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          //Create a button to add a new cost
          ImageButton btnAddCost = new ImageButton();
          btnAddCost.Style["Cursor"] = "pointer !important";
          btnAddCost.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; 

          if (bAllowChange)
          {
            btnAddCost.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAddCost.Click += new ImageClickEventHandler(btnAddCost_Click);
          }
          else
            btnAddCost.OnClientClick = "CheckAllowed(this);document.location='CostTransn.aspx?back=Req&field=" + xnTemp.Name + "&from=req&sys_request_id=" + (string)this.ViewState["sys_request_id"] + "'; return false;";

          btnAddCost.ToolTip = "Add Cost";

          btnAddCost.ID = "btnAddCost";

          htCommCell.Align = "right";
          htCommCell.Controls.Add(btnAddCost);
          //Register btnAddCost as a postback control
          ScriptManager1.RegisterPostBackControl(btnAddCost);
          htTab.Controls.Add(htCommRow);

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          dgCost.Visible = true;
          phDG.Controls.Remove(dgCost);
          htCommCell.Controls.Add(dgCost);
          htTab.Controls.Add(htCommRow);

          //set table width
          htTab.Width = "100%";
          htCommCell.Width = "100%";

          //add table to the control
          tp.Controls.Add(htTab);

          //Add the cost total row

          htCommRow = new HtmlTableRow();
          htCommCell = new HtmlTableCell();

          htCommRow.Cells.Add(htCommCell);

          // lbCost is a new bold label in a third row, right-aligned under the cost grid. It is
          // created before UpdateCostList runs.
          lbCost = new Label();
          lbCost.Font.Bold = true;

          htCommCell.Align = "right";

          htCommCell.Controls.Add(lbCost);

          htTab.Controls.Add(htCommRow);

          htTabs["cost"] = tp;
					htTabText["cost"] = LayUtil.RplTm(Application, xnTemp.InnerText);
					htTabName["cost"] = xnTemp.Name;
          UpdateCostList();
          // Stores a return URL for the cost pages, pointing back to this request and tab.
          Session["CostBack"] = "ReqInfo.aspx?back=true&field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"];
        }
        else if (xnTemp.Name == "sys_button14")
        {
          //Create a new table
          HtmlTable htTab = new HtmlTable();
          HtmlTableRow htRow = new HtmlTableRow();
          HtmlTableCell hdgCell = new HtmlTableCell();

          htTab.Width = "100%";

          // Reads the current user's problem and change permissions. If no row is found, both
          // counts stay 0 and the role stays empty, so the hiding rules below apply.
          DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
          string usrRole = string.Empty;
          int usralloprab = 0;
          int usralloprchg = 0;

          // The role comes from Session, not from the DataSet, and is only read when a user row
          // exists.
          if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
          {
            usrRole = System.Convert.ToString(Session["Role"]);
            usralloprab = System.Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowproblem"]);
            usralloprchg = System.Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowchg"]);
          }

          htRow.Cells.Add(hdgCell);

          ImageButton btnEditLink = new ImageButton();
          btnEditLink.Style["Cursor"] = "pointer !important";
          btnEditLink.ImageUrl = "Application_Images/16x16/add_icon_16px.png"; ;
          btnEditLink.ToolTip = "Edit Links";

          btnEditLink.ID = "btnEditLink";
          btnEditLink.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
          btnEditLink.Click += new ImageClickEventHandler(btnLink_Click);

          hdgCell.Align = "right";
          hdgCell.Width = "100%";
          hdgCell.Controls.Add(btnEditLink);
          ScriptManager1.RegisterPostBackControl(btnEditLink);

          htTab.Controls.Add(htRow);

          //add table to the control
          tp.Controls.Add(htTab);

          // The nested tabLink control is moved from phDG into this tab. It is cleared and rebuilt
          // each time, with Problems at index 0 and Changes at index 1.
          tabLink.Visible = true;
          phDG.Controls.Remove(tabLink);
          tp.Controls.Add(tabLink);
          tabLink.Tabs.Clear();

          ContentTabItem txTabTemp = new ContentTabItem();
          txTabTemp.Text = "Problems";
          tabLink.Tabs.Add(txTabTemp);

          txTabTemp.Controls.Add((Control)dgProblem);
          dgProblem.Visible = true;

          txTabTemp = new ContentTabItem();
          txTabTemp.Text = "Changes";
          tabLink.Tabs.Add(txTabTemp);

          txTabTemp.Controls.Add((Control)dgChange);
          dgChange.Visible = true;

          // Hides the whole links tab when the user is not an Administrator and has neither
          // problem nor change permission.
          if (usralloprab <= 0 && usrRole != "Administrator" && usralloprchg <= 0 && usrRole != "Administrator")
          {
            tab.Tabs[nCtrl].Hidden = true;
          }

          // With no problem permission, Problems is hidden and Changes is selected. For example,
          // allowproblem 0 and allowchg 1 leaves index 1.
          if (usralloprab <= 0 && usrRole != "Administrator")
          {
            tabLink.Tabs[0].Hidden = true;
            tabLink.SelectedIndex = 1;
          }

          // With no change permission, Changes is hidden and Problems is selected. If both
          // permissions are missing, this later assignment wins and leaves index 0.
          if (usralloprchg <= 0 && usrRole != "Administrator")
          {
            tabLink.Tabs[1].Hidden = true;
            tabLink.SelectedIndex = 0;
          }

          // Both sub-tabs use the application background colour, like the outer tabs below.
          tabLink.Tabs[0].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
          tabLink.Tabs[1].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

          htTabs["link"] = tp;
					htTabText["link"] = LayUtil.RplTm(Application, xnTemp.InnerText);
					htTabName["link"] = xnTemp.Name;
          UpdateLinkList();

          tp.Text = LayUtil.RplTm(Application, xnTemp.InnerText);
          Session["ButtonBack"] = "ReqInfo.aspx?field=" + xnTemp.Name + "&sys_request_id=" + (string)this.ViewState["sys_request_id"];
        }
      }

			// Every tab created in the loop gets the application background colour.
			tp.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
			// Stores the node name on the tab item in ImageAltText.
			tp.ImageAltText = xnTemp.Name;

			// ViewState["field"] names the tab to open. The return URLs stored in Session above
			// carry the same names in their field parameter.
			if (this.ViewState["field"].ToString() == xnTemp.Name)
				tab.SelectedIndex = tp.Index;

			// Clears any client-side handler for tab changes.
			tab.ClientEvents.SelectedIndexChanged = "";

			// Both counters advance for every node that produced a tab.
			nTabOrder++;
			nCtrl++;
		}
	}
}
