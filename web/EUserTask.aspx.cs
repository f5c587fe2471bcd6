/*
 * Builds an end user's task list page from a stored form layout and lets the user page, sort,
 * resize and delete tasks. Page_Load checks the login and reads display settings. On the first
 * request it copies the query values into ViewState. It then calls MyInit on every request, which
 * loads the layout XML, records any width posted back from the client, and has LoadCtrl turn each
 * top-level layout element into an absolutely positioned control. A "result" element becomes a
 * WebDataGrid whose template columns are rendered by RequestCell and bound to the request's or
 * change's tasks. Sort column, page index and width are kept in session so that a later visit with
 * back=true restores them. btnDel_Click deletes a posted action id only if it appears in the bound
 * data, then rebinds the grid.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Telerik.Web.UI;
using Infragistics.WebUI;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using System.Security.Cryptography;
using System.Security;
using ImageButton = System.Web.UI.WebControls.ImageButton;


public partial class EUserTask : System.Web.UI.Page
	{
		protected System.Web.UI.ScriptManager ScriptManager1;		
		protected System.Web.UI.WebControls.PlaceHolder phCtrls;
		protected System.Web.UI.WebControls.Label lbDelMSG;
		protected System.Web.UI.WebControls.ImageButton btnDel;
		protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
		protected System.Web.UI.WebControls.TextBox textColNameH;
		protected System.Web.UI.WebControls.TextBox textColWidthH;
		protected System.Web.UI.WebControls.TextBox textMoveColH;
		protected System.Web.UI.WebControls.TextBox textTargetIndexH;
		protected System.Web.UI.WebControls.TextBox textNameH;
		protected System.Web.UI.WebControls.TextBox textHeightH;
		/// <summary>
		/// Holds a grid width posted back with the page; CheckColsChange copies a non-empty value
		/// into session and then empties the box.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox textWidthH;
		protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
		protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
		protected System.Web.UI.UpdatePanel UpdatePanel1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Rebuilt by MyInit on every request, before LoadCtrl, GenDG and dg_InitializeRow read it,
        /// so those methods always see the current layout.
        /// </summary>
        public 	System.Xml.XmlDocument xmlForm;	
        public XmlNode dgNode;
        /// <summary>
        /// Lazily filled lookup from request class id to description; built at most once per page
        /// instance by GetReqClassDesc.
        /// </summary>
        private Hashtable htReqClass;
        /// <summary>
        /// Lazily filled lookup from request type id to its parent id, used by GetReqTypeShort to
        /// trim the parent prefix.
        /// </summary>
        private Hashtable htReqType;
        /// <summary>
        /// Set in Page_Load before the grid is bound, because RequestCell reads this, timediff and
        /// strbool through its page reference while cells are created.
        /// </summary>
        public string dateformat;
        public int timediff;
        public string strbool;
    	/// <summary>
    	/// The grid made on this request, kept so btnDel_Click and UpdateList can reach its data
    	/// source and rebind it.
    	/// </summary>
    	private WebDataGrid dgMain;
        
        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        private void Page_Init()
        {            
        }

        /// <summary>
        /// Runs at the end of every request, postbacks included, so the session entry is emptied
        /// each time the page finishes.
        /// </summary>
        protected void Page_Unload(object sender, EventArgs e)
        {
            Session["EuserChgTask"] = "";
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {			
			// The login check comes first, so the session values read below are only used once it
			// has run.
			LayUtil.CheckLoginEUser(this.Session,this.Response);
			
	    	// Culture format string and minute offset used by RequestCell when it shifts and
	    	// formats task dates.
	    	dateformat = Convert.ToString(Session["strculture"]);
            timediff = Convert.ToInt32(Session["UtcTimeset"]);
            // RequestCell converts date columns only when this setting is exactly "true".
            strbool = SysDA.GetSettingValue("applocaltime", this.Application);

			if(!IsPostBack)
			{												
				// Query values are stored only on the first request; later postbacks read them
				// back from ViewState, and GetData, LoadCtrl and RequestCell call ToString on
				// these entries.
				ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
                ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
				ViewState["user"] = LayUtil.GetQueryString(Request, "user");
				ViewState["today"] = LayUtil.GetQueryString(Request, "today");
				ViewState["status"] = LayUtil.GetQueryString(Request, "status");
				ViewState["searchsql"] = LayUtil.GetQueryString(Request, "searchsql");
				ViewState["back"] = LayUtil.GetQueryString(Request, "back");

                dialogDelConfirm.WindowState = DialogWindowState.Hidden;
				
				// Saves the list's own URL with the current query string in session, for example
				// "UserTask.aspx?sys_request_id=5&back=true".
				this.SetPageBack();	
			}
			
			// Runs on every request, not only the first, because the grid and layout controls are
			// created in code and must exist again on a postback for their sort, paging and click
			// events to be raised.
			this.MyInit();
		}
		
		private void MyInit()
		{	
			xmlForm = new System.Xml.XmlDocument();                        		
			// An empty string leaves xmlForm with no document element; otherwise the whole layout
			// is parsed here.
			string strXml = FormDesignerDA.LoadRessetFormFromProfile("enduseraction");
			if(strXml != "")
			{
				xmlForm.LoadXml(strXml);
			}
									
            // Must run before LoadCtrl so that GenDG finds a newly posted width already in session
            // when it sizes the grid.
            this.CheckColsChange();
            this.LoadCtrl();
		}
		
		private void CheckColsChange()
		{
			string strWidth = textWidthH.Text;
			string strHeight = textHeightH.Text;
			
			// Only a non-empty posted width replaces the stored one; emptying the box means the
			// same value is not stored again on the next postback.
			if(strWidth != "")
			{
				Session["EUserTaskListWidth"] = strWidth;			
				textWidthH.Text = "";
			}			
		}

		#region paging & sorting
		private void SetPageBack()
		{			
			Session["TaskList"] = "UserTask.aspx?" + Request.QueryString.ToString();						
		}
		
		/// <summary>
		/// Returns the key of the last sorted column, or an empty string when none has been saved.
		/// </summary>
		private string GetSortField()
		{
			string strSortedField = "";
			if(Session["TaskSortField"] != null)
			{
				strSortedField = Session["TaskSortField"].ToString();
			}
			return strSortedField;
		}
		
		/// <summary>
		/// Defaults to ascending; the cast works because dgResult_ColSorted stores a SortDirection
		/// value under this key.
		/// </summary>
		private Infragistics.Web.UI.SortDirection GetSortAsc()
		{
			Infragistics.Web.UI.SortDirection tmoSortAsc = Infragistics.Web.UI.SortDirection.Ascending;
			if(Session["TaskSortAsc"] != null)
			{
				tmoSortAsc = (Infragistics.Web.UI.SortDirection)Session["TaskSortAsc"];
			}
			return tmoSortAsc;
		}
		
		/// <summary>
		/// Returns the saved page index, or 0 when nothing is saved or the saved text is not
		/// numeric.
		/// </summary>
		private int GetPageIndex()
		{
			int intListPgId = 0;						
			if(Session["TaskListPage"] != null)
			{
				string strListPgId = Session["TaskListPage"].ToString();
				if(LayUtil.IsNumeric(strListPgId))
				{
					intListPgId = int.Parse(strListPgId);					
				}
			}
			return intListPgId;
		}
		#endregion

		#region handlers
		
		protected void dgResult_ColSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e) 
		{	            
            // Only the first sorted column is remembered, so with a multi-column sort the other
            // columns are not restored later.
            Session["TaskSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
            Session["TaskSortAsc"] = e.SortedColumns[0].SortDirection;
		}	
		
		protected void dgResult_PageIndexChanged(object sender, Infragistics.Web.UI.GridControls.PagingEventArgs e) 
		{
			WebDataGrid tmpGrid = (WebDataGrid)sender;
            // The new index is read from the grid that raised the event, not from dgMain.
            Session["TaskListPage"] = tmpGrid.Behaviors.Paging.PageIndex;
		}
		
		protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
		{
		
		}

		/// <summary>
		/// Runs once for each bound row and sets the page size each time. The value comes from the
		/// first "resultset" element found anywhere under the layout root; for example maxrows "20"
		/// gives 20 rows per page, and a missing or non-numeric value gives
		/// LayUtil.ResSetDefPageSize.
		/// </summary>
		private void dg_InitializeRow(Object sender, RowEventArgs e)
		{
			WebDataGrid dgResult = (WebDataGrid)sender;			
			string strMaxRow = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],"maxrows");
			if(LayUtil.IsNumeric(strMaxRow))
			{
				dgResult.Behaviors.Paging.PageSize = int.Parse(strMaxRow);
			}
			else
			{
				dgResult.Behaviors.Paging.PageSize = LayUtil.ResSetDefPageSize;
			}		
		}
		#endregion
		
		#region code for controls

		private WebDataGrid GenDG(System.Xml.XmlElement child)
		{					
			WebDataGrid dgResult = new WebDataGrid();
			// With view state off, the grid keeps no state between requests, which is why
			// Page_Load rebuilds and rebinds it on every request.
			dgResult.EnableViewState = false;                 		
			// Only the columns that AddColumn creates from the layout are shown.
			dgResult.AutoGenerateColumns = false;

			//IMPT
            dgResult.Behaviors.CreateBehavior<Paging>();            
            dgResult.Behaviors.CreateBehavior<ColumnResizing>();
            dgResult.Behaviors.CreateBehavior<ColumnMoving>();			            
            dgResult.Behaviors.CreateBehavior<Sorting>();

            // These are names of client-side JavaScript functions, not server methods.
            dgResult.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
            dgResult.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";                              
            dgResult.Behaviors.Sorting.ColumnSorted += new ColumnSortedHandler(dgResult_ColSorted);
            dgResult.Behaviors.Paging.PageIndexChanged += new PageIndexChangedHandler(dgResult_PageIndexChanged);		
            // A column resize causes a postback to the server.
            dgResult.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;
            dgResult.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
            
            // Text shown when the grid has no rows, for example "No Requests" when the application
            // term is "Requests".
            dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["apprequestterm"]);
                                                
            dgResult.Font.Name = Application["appfont"].ToString();
            dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
                      			
			// Each child element of the result node adds or updates one column, in document order.
			foreach(System.Xml.XmlElement node in child.ChildNodes)
			{                          						
				this.AddColumn(node, dgResult);
			}
						
			//IMPT --get last modified
			if(Session["EUserTaskListWidth"] != null)
			{
				string strTmp = Session["EUserTaskListWidth"].ToString();			
				if(LayUtil.IsNumeric(strTmp))
				{
					dgResult.Width = new Unit(strTmp + "px");
				}
			}
			else if(child.GetAttribute("width") != "")
			{
				string strTmp = child.GetAttribute("width");
				if(LayUtil.IsNumeric(strTmp))
				{
					dgResult.Width = new Unit(strTmp + "px");
				}
			}
			
			return dgResult;
		}

        /// <summary>
        /// Returns the request's task set, or null when no request id was given.
        /// </summary>
        private DataSet GetData()
        {
            DataSet ds = null;

            if (ViewState["sys_request_id"].ToString() != "")
            {
                ds = RequestDA.GetReqTasks(ViewState["sys_request_id"].ToString());
            }

            return ds;
        }

        /// <summary>
        /// Returns the change's task set, or null when no change id was given.
        /// </summary>
        private DataSet GetDataTaskChange()
        {
            DataSet ds = null;

            if (ViewState["sys_change_id"].ToString() != "")
            {
                ds = ChangeDA.GetEChgTasks(ViewState["sys_change_id"].ToString());
            }

            return ds;
        }

		private void GenDGControl(System.Xml.XmlElement child,System.Web.UI.Control ctrlRoot)
		{												
			WebDataGrid dgResult = GenDG(child);
            // Kept in dgMain so that btnDel_Click can check and rebind this grid later in the same
            // request.
            dgMain = dgResult;
			dgResult.ID = "dgTask";
			// The grid is added to the control tree before it is bound and before its paging state
			// is restored below.
			ctrlRoot.Controls.Add(dgResult);            
			//data
            dgResult.DataSource = GetData();
            if (ViewState["sys_change_id"].ToString() != "")
            {
                DataSet dsUser = UserDA.GetEUserInfo((string)Session["User"].ToString());
                DataRow drUser = null;
                if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                {
                    drUser = dsUser.Tables[0].Rows[0];
                }

                // Example: with change id "12", the setting "appenduserallowaddchange" at "true"
                // and the user's sys_restrictaddchange at "0", the grid shows change tasks; with
                // sys_restrictaddchange at "1" the source assigned above is kept.
                if (SysDA.GetSettingValue("appenduserallowaddchange", this.Application) == "true" && drUser != null && drUser["sys_restrictaddchange"].ToString() != "1")
                {
                    dgResult.DataSource = GetDataTaskChange();
                }
            }
            else
            {
                dgResult.DataSource = GetData();
            }
			dgResult.DataBind();

			//IMPT --set last sort
			if(ViewState["back"].ToString() == "true")
			{
				string strCol= GetSortField();				
				// A saved sort key is applied only if this layout still has a column with that
				// key.
				if(strCol != "" && dgResult.Columns.FromKey(strCol) != null)
				{
					dgResult.Behaviors.Sorting.SortedColumns.Add(strCol, GetSortAsc());					
				}
		
				// PageCount is known only after DataBind. Example: saved page 5 with 3 pages gives
				// index 2; with 0 pages the index is left as it is.
				int intPgId = GetPageIndex();				
				if(dgResult.Behaviors.Paging.PageCount > intPgId)
				{
					dgResult.Behaviors.Paging.PageIndex = intPgId;
				}
				else if(dgResult.Behaviors.Paging.PageCount > 0)
				{
					dgResult.Behaviors.Paging.PageIndex = dgResult.Behaviors.Paging.PageCount - 1;
				}			
			}
									
			// The resizing extender finds the grid by its ID "dgTask" and calls the client
			// function myResizeFnc when the grid is resized.
			WebResizingExtender extResize = new WebResizingExtender();
			extResize.ID = "extDG";
			extResize.TargetControlID = dgResult.ID;
			extResize.OnClientResize = "myResizeFnc";
			ctrlRoot.Controls.Add(extResize);	
		}
		
		#endregion
		#region general controls					
		private void ReqClassTab_TabClick(object sender, WebTabEvent e)
		{
		}									

		/// <summary>
		/// Walks the layout root's children and picks a control by a case-insensitive name prefix;
		/// the first test that matches wins. Order matters: "sys_b" is tested before "sys_", so
		/// button elements never reach the plain system-field branch, and "fieldc" is tested inside
		/// "field". For example, "FieldC3" becomes a drop-down and "field7" becomes a control
		/// chosen by its data type.
		/// </summary>
		private void LoadCtrl()
		{			
			System.Web.UI.Control ctrlRoot = this.phCtrls;
			// CSS for drop-down fonts is collected here while the loop runs and written into
			// StyleArea after the loop ends.
			StringBuilder strbCSS = new StringBuilder("<style type=\"text/css\">");
			string strVal = "";

			foreach(XmlElement child in xmlForm.DocumentElement.ChildNodes)
			{
                // Reset to empty for each element; the branches below use it as the starting value
                // of the control they create.
                strVal = "";
				
				if(child.Name.Length >= 6 && child.Name.Substring(0,6).ToLower() == "result")
				{			
					// The grid block is placed at the element's top and left within an outer
					// table: its first row spans two cells and holds the grid, and its second row
					// holds the back link when a request id is present.
					HtmlGenericControl divRoot = new HtmlGenericControl("div");
					divRoot.Style["Top"] = child.GetAttribute("top") + "px";
					divRoot.Style["Left"] = child.GetAttribute("left") + "px";
					divRoot.Style["Position"] = "absolute";
					
					HtmlTable tableOutter = new HtmlTable();
										
					HtmlTableRow rowOutter1 = new HtmlTableRow();
					HtmlTableCell cellOutter1 = new HtmlTableCell();
					cellOutter1.ColSpan = 2;
					rowOutter1.Cells.Add(cellOutter1);
					tableOutter.Controls.Add(rowOutter1);
					
					GenDGControl(child, cellOutter1);
					
					HtmlTableRow rowOutter2 = new HtmlTableRow();
					if(ViewState["sys_request_id"].ToString() != "")
					{
						HtmlTableCell cellOutter2 = new HtmlTableCell();
						cellOutter2.Align = "left";
                        HyperLink hlBack = new HyperLink();
                        if (ViewState["sys_request_id"].ToString() != "")
                        {
                            // The back link takes its address from Session["ButtonBack"], so that
                            // entry must be set whenever a request id is present.
                            hlBack.NavigateUrl = Session["ButtonBack"].ToString();
                        }
                        hlBack.ImageUrl = "Application_Images/24x24/back_icon_24px.png";
                        hlBack.ToolTip = "Back";
						hlBack.ID="imgBack";
						cellOutter2.Controls.Add(hlBack);
						rowOutter2.Cells.Add(cellOutter2);									
		            }
                    tableOutter.Controls.Add(rowOutter2);
					
					divRoot.Controls.Add(tableOutter);
					ctrlRoot.Controls.Add(divRoot);
					
				}
				else if(child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "label")
				{
					Label tmo = new Label();
                    tmo.Text = LayUtil.RplTm(Application, child.InnerText);
					// IDs are built from a prefix plus the element name, so elements with distinct
					// names get distinct control IDs.
					tmo.ID = "lb" + child.Name;
					//general
					tmo.Style["Top"] = child.GetAttribute("top") + "px";
					tmo.Style["Left"] = child.GetAttribute("left") + "px";
					tmo.Style["Position"] = "absolute";				
														
					tmo.Font.Name = child.GetAttribute("font-family");
					tmo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					tmo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					if(child.GetAttribute("font-bold") == "true")
					{
						tmo.Font.Bold = true;
					}														
					
					ctrlRoot.Controls.Add(tmo);	
					
					
					//IMPT
					if(child.GetAttribute("tabindex") == "1")
					{
						tmo.Focus();
					}				
				}
				else if(child.Name.Length >= 13 && child.Name.Substring(0,13).ToLower() == "readonlyfield")
				{
					Label tmo = new Label();
					tmo.Text = strVal;
					tmo.ID = "lb" + child.Name;
					//general
					tmo.Style["Top"] = child.GetAttribute("top") + "px";
					tmo.Style["Left"] = child.GetAttribute("left") + "px";
					tmo.Style["Position"] = "absolute";				
														
					tmo.Font.Name = child.GetAttribute("font-family");
					tmo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					tmo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					
					ctrlRoot.Controls.Add(tmo);
							
					//IMPT
					if(child.GetAttribute("tabindex") == "1")
					{
						tmo.Focus();
					}				
				}
				else if(child.Name.Length >= 9 && child.Name.Substring(0,9).ToLower() == "hyperlink")
				{				
					HyperLink hlTmp = new HyperLink();
					hlTmp.Target = child.GetAttribute("target");
					hlTmp.NavigateUrl = child.GetAttribute("url");

					// With an image, the link shows the image and its alternate text as a tooltip;
					// without one, it shows the element's text in the given font.
					if(child.GetAttribute("image") != "")
					{
						hlTmp.ImageUrl = child.GetAttribute("image");
						hlTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					}
					else
					{
                        hlTmp.Text = LayUtil.RplTm(Application, child.InnerText);
						hlTmp.Font.Name = child.GetAttribute("font-family");
						hlTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						hlTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					}
					
					hlTmp.ID = "hl" + child.Name;
					hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
					hlTmp.Style["Left"] = child.GetAttribute("left") + "px";
					hlTmp.Style["Position"] = "absolute";				
                    
					ctrlRoot.Controls.Add(hlTmp);

					//IMPT
					if(child.GetAttribute("tabindex") == "1")
					{
						hlTmp.Focus();
					}				
				}
				else if(child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "field")
				{					
					#region code for fields
					if(child.Name.Length >= 6 && child.Name.Substring(0,6).ToLower() == "fieldc")
					{						
						WebDropDown ddTmp = new WebDropDown();
						ddTmp.ID = "dd" + child.Name;
						if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						{
							ddTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						}				
							
						string strWidth = child.GetAttribute("width");
						if(!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.DDDefWidth;
						}
						ddTmp.Width = new Unit(strWidth + "px");

                        strbCSS.Append(LayUtil.GetDropDownFontCss(ddTmp, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                        ddTmp.Style["Top"] = child.GetAttribute("top") + "px";
						ddTmp.Style["Left"] = child.GetAttribute("left") + "px";
						ddTmp.Style["Position"] = "absolute";	
                        // The z-index drops as the element sits lower on the page: for example,
                        // top "150" gives 19850 and top "400" gives 19600, so a list opened higher
                        // up stacks above drop-downs below it. A top that is not an integer gives
                        // 20000.
                        string strZIndex = "20000";
                        string strTop = child.GetAttribute("top");
                        int intTop = 0;
                        if (int.TryParse(strTop, out intTop))
                        {
                            strZIndex = (20000 - intTop).ToString();
                        }
                        ddTmp.Style["Z-Index"] = strZIndex;

						ddTmp.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
						ddTmp.DropDownContainerHeight = new Unit("0px");
						
						ddTmp.Font.Name = child.GetAttribute("font-family");
						ddTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						ddTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        if (strVal != "")
                        {
                            ddTmp.SelectedValue = strVal;
                        }
						ctrlRoot.Controls.Add(ddTmp);
						
						//IMPT
						if(child.GetAttribute("tabindex") == "1")
						{
							ddTmp.Focus();
						}
					}
					else
					{
						//Lib Data Design
						string strDataType = DataDesignDA.GetFieldType("action", child.InnerText);
						
						if(strDataType != "")
						{
							// The HTML editor is wrapped in a positioned div, and the editor
							// itself gets no position styles.
							if(child.GetAttribute("htmleditor") == "true")
							{
								RadEditor htmlTmp = LayUtil.CreateHTMLEditor(this.Page, child);
                                htmlTmp.Content = strVal;                                
								
								HtmlGenericControl divTmp = new HtmlGenericControl("div");
								divTmp.Style["Top"] = child.GetAttribute("top") + "px";
								divTmp.Style["Left"] = child.GetAttribute("left") + "px";
								divTmp.Style["Position"] = "absolute";
								divTmp.Controls.Add(htmlTmp);
								ctrlRoot.Controls.Add(divTmp);
								
								//IMPT
								if(child.GetAttribute("tabindex") == "1")
								{
									htmlTmp.Focus();
								}
							}
							else if(strDataType == "DateTime")
							{							
								//datepicker
								string strWidth = child.GetAttribute("width");
								if(!LayUtil.IsNumeric(strWidth))
								{
									strWidth = LayUtil.DatePickerDefWidth;
								}
								WebDatePicker dtpTmp = new WebDatePicker();
								dtpTmp.Width = new Unit(strWidth + "px");
								dtpTmp.ID = "datepicker" + child.Name;
								// "g" is the standard short date and short time pattern of the
								// current culture, used both for display and for editing.
								dtpTmp.DisplayModeFormat = "g";
								dtpTmp.EditModeFormat = "g";
								dtpTmp.Font.Name = child.GetAttribute("font-family");
								dtpTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
								dtpTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
								dtpTmp.Style["Top"] = child.GetAttribute("top") + "px";
								dtpTmp.Style["Left"] = child.GetAttribute("left") + "px";
								dtpTmp.Style["Position"] = "absolute";
								
								dtpTmp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                                // With no starting value, the picker shows the server's current
                                // time when autopopulate is "true"; otherwise it is nullable and
                                // left empty.
                                if (strVal != "")
                                {
                                    DateTime dateTmo = DateTime.Parse(strVal);
                                    dtpTmp.Value = dateTmo;
                                }
                                else if (child.GetAttribute("autopopulate") == "true")
                                {
                                    DateTime currDate = DateTime.Now;
                                    dtpTmp.Value = currDate;
                                }
                                else
                                {
                                    dtpTmp.Nullable = true;
                                    dtpTmp.Value = null;
                                }								
								
								ctrlRoot.Controls.Add(dtpTmp);
								
								//IMPT
								if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
								{
									dtpTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
								}
								if(child.GetAttribute("tabindex") == "1")
								{
									dtpTmp.Focus();
								}				
							}
							else
							{	
								TextBox tmoTmp = new TextBox();
								tmoTmp.ID = "text" + child.Name;
                                //IMPT Tab Order
								if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
								{
									tmoTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
								}
								tmoTmp.Style["Top"] = child.GetAttribute("top") + "px";
								tmoTmp.Style["Left"] = child.GetAttribute("left") + "px";
                                tmoTmp.Style["Position"] = "absolute";

								tmoTmp.Font.Name = child.GetAttribute("font-family");
								tmoTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
								tmoTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
								
								string strWidth = child.GetAttribute("width");
								if(!LayUtil.IsNumeric(strWidth))
								{
									strWidth = LayUtil.TextDefWidth;
								}
								tmoTmp.Width = new Unit(strWidth + "px");
								
								//IMPT --multiline
								string strHeight = child.GetAttribute("height");
								// The height attribute counts lines at 16 pixels each: height "4"
								// gives a 64px multi-line box. A non-numeric height keeps the box
								// single-line.
								if(LayUtil.IsNumeric(strHeight))
								{
									tmoTmp.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
									tmoTmp.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");								
								}

								// Decimal values are shown with two decimal places; for example
								// "3.5" becomes "3.50".
								if(strDataType == "Decimal" && LayUtil.IsNumeric(strVal))
								{
									strVal = string.Format("{0:F2}",decimal.Parse(strVal));
								}
								tmoTmp.Text = strVal;

								ctrlRoot.Controls.Add(tmoTmp);
                                                                
								//IMPT
								if(child.GetAttribute("tabindex") == "1")
								{
									tmoTmp.Focus();
								}		
							}
						}
					}
					#endregion
				}
				else if(child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "image")
				{					
					HtmlImage imgTmp = new HtmlImage();					
                    imgTmp.Src = child.InnerText;                    
					imgTmp.Border = 0;
					imgTmp.Style["Cursor"] = "auto !important";
					//general
					imgTmp.Style["Top"] = child.GetAttribute("top") + "px";
					imgTmp.Style["Left"] = child.GetAttribute("left") + "px";
					imgTmp.Style["Position"] = "absolute";					
										
					if(LayUtil.IsNumeric(child.GetAttribute("width")))
					{
						imgTmp.Width = int.Parse(child.GetAttribute("width"));
					}
					if(LayUtil.IsNumeric(child.GetAttribute("height")))
					{
						imgTmp.Height = int.Parse(child.GetAttribute("height"));
					}

					ctrlRoot.Controls.Add(imgTmp);
					
					if(child.GetAttribute("tabindex") == "1")
					{
						imgTmp.Focus();
					}	
				}
				else if(child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "sys_b")
				{				
					// Buttons marked hide="true" are not created at all.
					if(LayUtil.GetAttribute(child, "hide") != "true")
					{
						// sys_button1 posts back to this page, while every other sys_b element
						// posts across to LibPriority.aspx through PostBackUrl.
						if(child.Name == "sys_button1")
						{
							ImageButton btnTmp = new ImageButton();						
							btnTmp.ImageUrl = child.GetAttribute("image");					
							btnTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));					
							btnTmp.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));					
							btnTmp.Style["cursor"] = "hand";
							//general
							btnTmp.Style["Top"] = child.GetAttribute("top") + "px";
							btnTmp.Style["Left"] = child.GetAttribute("left") + "px";
							btnTmp.Style["Position"] = "absolute";
							ctrlRoot.Controls.Add(btnTmp);

							//IMPT
							if(child.GetAttribute("tabindex") == "1")
							{
								btnTmp.Focus();
							}				
						}
						else
						{
							ImageButton btnTmp = new ImageButton();						
							btnTmp.ImageUrl = child.GetAttribute("image");	
							btnTmp.PostBackUrl = "LibPriority.aspx";			
							btnTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));					
							btnTmp.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));					
							btnTmp.Style["cursor"] = "hand";
							//general
							btnTmp.Style["Top"] = child.GetAttribute("top") + "px";
							btnTmp.Style["Left"] = child.GetAttribute("left") + "px";
							btnTmp.Style["Position"] = "absolute";
                        
                            ctrlRoot.Controls.Add(btnTmp);

							//IMPT
							if(child.GetAttribute("tabindex") == "1")
							{
								btnTmp.Focus();
							}				
						}
					}
				}
				else if(child.Name.Length >= 4 && child.Name.Substring(0,4).ToLower() == "sys_")
				{					
					#region code for sys server				
					// Assign-to fields get a disabled text box plus a picker link placed to its
					// right.
					if(child.InnerText == "sys_autoresolve_assignto" || child.InnerText == "sys_autores_assignto" || child.InnerText == "sys_autoesc1_assignto" || child.InnerText == "sys_autoesc2_assignto" || child.InnerText == "sys_autoesc3_assignto")
					{
						TextBox tb = new TextBox();						
						tb.Text = strVal;
						tb.ID = "text" + child.Name;	
						
						string strWidth = child.GetAttribute("width");
						if(!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.TextDefWidth;
						}
						tb.Width = new Unit(strWidth + "px");
						
						tb.Font.Name = child.GetAttribute("font-family");
						tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
						tb.Enabled = false;
						//psotion
						tb.Style["Top"] = child.GetAttribute("top") + "px";
						tb.Style["Left"] = child.GetAttribute("left") + "px";
						tb.Style["Position"] = "absolute";
						// The box is added to the tree before its ClientID is read below, so the
						// ID written into the script includes any naming-container prefix.
						ctrlRoot.Controls.Add(tb);
						if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						{
							tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						}
						//focus
						if(child.GetAttribute("tabindex") == "1")
						{
							tb.Focus();
						}
						
						HyperLink hlTmp = new HyperLink();
						hlTmp.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','sys_requesttype_id');";
						hlTmp.ImageUrl = "Application_Images/16x16/select_16px.png";
						hlTmp.ToolTip = "Select " + Application["appuserterm"];
						
						hlTmp.ID = "hl" + child.Name;
						hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
						// The link sits at left + width + LayUtil.PixelSpace; for example left 100
						// and width 200 give 300 plus the spacing. The left attribute must be an
						// integer here, because int.Parse throws on any other text.
						hlTmp.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
						hlTmp.Style["Position"] = "absolute";

                        ctrlRoot.Controls.Add(hlTmp);
					}
                    else if (child.InnerText == "sys_autoresolve_assigntogroup" || child.InnerText == "sys_autoesc1_assigntogroup" || child.InnerText == "sys_autoesc2_assigntogroup" || child.InnerText == "sys_autoesc3_assigntogroup" || child.InnerText == "sys_autores_assigntogroup")
					{
						TextBox tb = new TextBox();						
						tb.Text = strVal;
						tb.ID = "text" + child.Name;	
						
						string strWidth = child.GetAttribute("width");
						if(!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.TextDefWidth;
						}
						tb.Width = new Unit(strWidth + "px");
						
						tb.Font.Name = child.GetAttribute("font-family");
						tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
						tb.Enabled = false;
						//psotion
						tb.Style["Top"] = child.GetAttribute("top") + "px";
						tb.Style["Left"] = child.GetAttribute("left") + "px";
						tb.Style["Position"] = "absolute";
						ctrlRoot.Controls.Add(tb);
						if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						{
							tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						}
						//focus
						if(child.GetAttribute("tabindex") == "1")
						{
							tb.Focus();
						}
						
						HyperLink hlTmp = new HyperLink();
						// Same layout as the user picker, but it calls the client-side group
						// selector.
						hlTmp.NavigateUrl = "javascript:selectanalgroup('" + tb.ClientID + "','sys_requesttype_id');";
						hlTmp.ImageUrl = "Application_Images/16x16/select_16px.png";
						hlTmp.ToolTip = "Select " + Application["appuserterm"] + " Group";
						
						hlTmp.ID = "hl" + child.Name;
						hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
						hlTmp.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
						hlTmp.Style["Position"] = "absolute";
                        ctrlRoot.Controls.Add(hlTmp);
					}
					else if (child.InnerText == "sys_allowedit")
					{
						WebDropDown ddTmp = new WebDropDown();
						ddTmp.ID = "dd" + child.Name;
						if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						{
							ddTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						}				
						
						string strWidth = child.GetAttribute("width");
						if(!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.DDDefWidth;
						}
						ddTmp.Width = new Unit(strWidth + "px");

						strbCSS.Append(LayUtil.GetDropDownFontCss(ddTmp, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

						ddTmp.Style["Top"] = child.GetAttribute("top") + "px";
						ddTmp.Style["Left"] = child.GetAttribute("left") + "px";
						ddTmp.Style["Position"] = "absolute";
						
                        string strZIndex = "20000";
                        string strTop = child.GetAttribute("top");
                        int intTop = 0;
                        if (int.TryParse(strTop, out intTop))
                        {
                            strZIndex = (20000 - intTop).ToString();
                        }
                        ddTmp.Style["Z-Index"] = strZIndex;
						
						ddTmp.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
						ddTmp.DropDownContainerHeight = new Unit("0px");
						
						ddTmp.Font.Name = child.GetAttribute("font-family");
						ddTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						ddTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
						
						// Fixed choices map "No" to 0 and "Yes" to 1; an empty starting value
						// selects "No".
						DropDownItem dropTmp = new DropDownItem("No", "0");
						ddTmp.Items.Add(dropTmp);

						dropTmp = new DropDownItem("Yes", "1");
						ddTmp.Items.Add(dropTmp);
						
						if(strVal == "")
						{
							strVal = "0";
						}
						ddTmp.SelectedValue = strVal;

						ctrlRoot.Controls.Add(ddTmp);
						
						//IMPT
						if(child.GetAttribute("tabindex") == "1")
						{
							ddTmp.Focus();
						}
					}
					else
					{							
						// Every other system field becomes an enabled single-line text box.
						TextBox tmoTmp = new TextBox();
						tmoTmp.Text= strVal;
						tmoTmp.ID = "text" + child.Name;
						//IMPT Tab Order
						if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						{
							tmoTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						}

						string strWidth = child.GetAttribute("width");
						if(!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.TextDefWidth;
						}
						tmoTmp.Width = new Unit(strWidth + "px");
                        										
						tmoTmp.Style["Top"] = child.GetAttribute("top") + "px";
						tmoTmp.Style["Left"] = child.GetAttribute("left") + "px";
						tmoTmp.Style["Position"] = "absolute";
						tmoTmp.Font.Name = child.GetAttribute("font-family");
						tmoTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
						tmoTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        ctrlRoot.Controls.Add(tmoTmp);

						//IMPT
						if(child.GetAttribute("tabindex") == "1")
						{
							tmoTmp.Focus();
						}
					}
					#endregion
				}
			}
						
			// The style block is closed and written out even when no drop-down added any CSS.
			strbCSS.AppendLine("</style>");
			StyleArea.InnerHtml = strbCSS.ToString();
		}
        
       
		#endregion

		
        /// <summary>
        /// Item template for one grid column: it keeps the page and the layout element, and
        /// InstantiateIn builds the cell's contents from the bound DataRowView for each row.
        /// </summary>
        private class RequestCell : ITemplate
        {
            private EUserTask ParentPage;
            private System.Xml.XmlElement node;

            public RequestCell(EUserTask pPage, System.Xml.XmlElement child)
            {
                ParentPage = pPage;
                node = child;
            }

            public void InstantiateIn(Control container)
            {
                string strNodeLower = node.Name;
                // Only layout elements whose names start with "field" render anything; any other
                // element leaves its cells empty.
                if (strNodeLower.Length >= 5 && strNodeLower.Substring(0, 5).ToLower() == "field")
                {

                    if (node.InnerText == "sys_request_id")
                    {
                        HyperLink hyperLink1 = new HyperLink();
                        // The request id cell links to EUserReqInfo.aspx and shows the id as the
                        // link text.
                        hyperLink1.NavigateUrl = "EUserReqInfo.aspx?sys_request_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();
                        hyperLink1.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();
                        hyperLink1.Font.Name = node.GetAttribute("font-family");
                        hyperLink1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        hyperLink1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        hyperLink1.ID = "hl" + node.Name;
                        container.Controls.Add(hyperLink1);
                    }
                    else if (node.InnerText == "sys_actionstatus")
                    {                        
                        Label actionlbl1 = new Label();
                        string strActionStatus = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_actionstatus"].ToString();
                        // A status of "0" shows "Scheduled"; any other value, including an empty
                        // one, shows "Complete".
                        if (strActionStatus == "0")
                        {
                            actionlbl1.Text = "Scheduled";
                        }
                        else
                        {
                            actionlbl1.Text = "Complete";
                        }
                        actionlbl1.Font.Name = node.GetAttribute("font-family");
                        actionlbl1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        actionlbl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        actionlbl1.ID = "label" + node.Name;
                        container.Controls.Add(actionlbl1);
                    }
                    else if (node.InnerText == "sys_actiondate" || node.InnerText == "sys_actionscheduleddate" || node.InnerText == "sys_action_notifybeforedue" || node.InnerText == "sys_actioncompleteddate"
                        || node.InnerText == "sys_action_notifybeforedue_done" || node.InnerText == "sys_resolve" || node.InnerText == "sys_escalate1" || node.InnerText == "sys_escalate2" || node.InnerText == "sys_escalate3")
                    {
                        HyperLink dateHyperLink1 = new HyperLink();
                        dateHyperLink1.Style.Add("TEXT-DECORATION", "none");
                        // Date-type cells link to TaskInfo.aspx with the row's action id and the
                        // page's request, problem and change ids, taken as they are from
                        // ViewState.
                        dateHyperLink1.NavigateUrl = "TaskInfo.aspx?sys_action_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_action_id"].ToString()
                            + "&sys_request_id=" + ParentPage.ViewState["sys_request_id"] + "&sys_problem_id=" + ParentPage.ViewState["sys_problem_id"] + "&sys_change_id=" + ParentPage.ViewState["sys_change_id"];
                        dateHyperLink1.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                        // When the local-time setting is on, non-empty values are shifted by
                        // timediff minutes and reformatted with the session culture string; for
                        // example, timediff 60 shows a time one hour later.
                        // sys_actioncompleteddate is not in this inner list, so it is shown as
                        // stored.
                        if (ParentPage.strbool == "true")
                        {
                            if (node.InnerText == "sys_actiondate" || node.InnerText == "sys_actionscheduleddate" || node.InnerText == "sys_action_notifybeforedue" || node.InnerText == "sys_action_notifybeforedue_done"
                                || node.InnerText == "sys_resolve" || node.InnerText == "sys_escalate1" || node.InnerText == "sys_escalate2" || node.InnerText == "sys_escalate3")
                            {
                                if (dateHyperLink1.Text != "")
                                {
                                    DateTime dcTime = Convert.ToDateTime(dateHyperLink1.Text).AddMinutes(ParentPage.timediff);
                                    dateHyperLink1.Text = dcTime.ToString(ParentPage.dateformat);
                                }
                            }
                        }
                        dateHyperLink1.Font.Name = node.GetAttribute("font-family");
                        dateHyperLink1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dateHyperLink1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dateHyperLink1.ID = "hl" + node.Name;
                        container.Controls.Add(dateHyperLink1);
                    }
                    else
                    {
                        Label alabel1 = new Label();
                        // All other fields show the row's value for the column named by the
                        // element's text.
                        alabel1.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                        alabel1.Font.Name = node.GetAttribute("font-family");
                        alabel1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        alabel1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        alabel1.ID = "hl" + node.Name;
                        container.Controls.Add(alabel1);
                    }
                }
            }
        }
        /// <summary>
        /// Columns are keyed by the field name in the element's text. When a column with that key
        /// already exists, its header and alignment are kept, but its item template is still
        /// replaced by one built from this element.
        /// </summary>
        private void AddColumn(System.Xml.XmlElement node, WebDataGrid dgResult)
        {            
            string strNodeLoer = node.InnerText;
            
            TemplateDataField tmoCol = (TemplateDataField)dgResult.Columns[strNodeLoer];

            if (tmoCol == null)
            {
                tmoCol = new TemplateDataField();
                tmoCol.Key = strNodeLoer;

                tmoCol.Header.Text = LayUtil.RplTm(this.Application, LayUtil.GetAttribute(node, "heading"));

                //cell alignment
                string strAlign = LayUtil.GetAttribute(node, "align");
                string strHAlign = LayUtil.GetAttribute(node, "headingalign");

                // Cell and header alignment default to centre; only "left" and "right" map to
                // other classes.
                string strAlignClass = "Col_Center";
                if (strAlign == "left")
                {
                    strAlignClass = "Col_Left";
                }
                else if (strAlign == "right")
                {
                    strAlignClass = "Col_Right";
                }
                tmoCol.CssClass = strAlignClass;

                //header alignment
                string strHAlignClass = "Col_Center";
                if (strHAlign == "left")
                {
                    strHAlignClass = "Col_Left";
                }
                else if (strHAlign == "right")
                {
                    strHAlignClass = "Col_Right";
                }
                tmoCol.Header.CssClass = strHAlignClass;

                dgResult.Columns.Add(tmoCol);
            }
            tmoCol = (TemplateDataField)dgResult.Columns[strNodeLoer];
            tmoCol.ItemTemplate = new EUserTask.RequestCell(this, node);
            
            //col width
            string strWidth = LayUtil.GetAttribute(node, "width");
            // A percentage such as "25%" is used as given, an integer such as "120" becomes 120
            // pixels, and anything else falls back to 50px.
            if (LayUtil.IsPercentage(strWidth))
            {
                tmoCol.Width = new Unit(strWidth);
            }
            else if (LayUtil.IsNumeric(strWidth))
            {
                tmoCol.Width = new Unit(int.Parse(strWidth));
            }
            else
            {
                tmoCol.Width = new Unit("50px");
            }
		}
		
		#region helper methods
		/// <summary>
		/// Loads the whole class list into htReqClass on the first call and answers later calls
		/// from it; an id with no match is returned unchanged. Hashtable.Add throws on duplicates,
		/// so the class ids must be unique.
		/// </summary>
		private string GetReqClassDesc(string strReqClassId)
		{			
			if(htReqClass == null)
			{
				htReqClass = new Hashtable();

				DataSet dsTmp = LibReqClassBR.GetReqClassList();
				if(dsTmp != null && dsTmp.Tables.Count > 0)
				{
					foreach(DataRow drTmp in dsTmp.Tables[0].Rows)
					{
						htReqClass.Add(drTmp["sys_requestclass_id"].ToString(), drTmp["sys_requestclass_desc"].ToString());
					}
				}			
			}

			if(htReqClass[strReqClassId] != null)
			{
				return htReqClass[strReqClassId].ToString();
			}

			return strReqClassId;
		}
		
		/// <summary>
		/// Drops the parent id and one separator character from the front of a type id. For
		/// example, with parent "HW", the type "HW-Printer" becomes "Printer". Types with no
		/// parent, or with an empty parent, are returned whole.
		/// </summary>
		private string GetReqTypeShort(string strReqType)
		{		
			if(htReqType == null)
			{
				htReqType = new Hashtable();

				DataSet dsTmp = LibReqTypeDA.GetReqTypeInfo("");
				if(dsTmp != null && dsTmp.Tables.Count > 0)
				{
					foreach(DataRow drTmp in dsTmp.Tables[0].Rows)
					{
						// Assigning by indexer means a repeated type id keeps the last row's
						// parent.
						htReqType[drTmp["sys_requesttype_id"].ToString()] = drTmp["sys_requesttypeparent_id"].ToString();																		
					}
				}
			}
				
			if(htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
			{
				string strPrefix = htReqType[strReqType].ToString();
				return strReqType.Substring(strPrefix.Length + 1);
			}
				
			return strReqType;

		}
		#endregion

		protected void btnDel_Click(object sender, ImageClickEventArgs e)
		{
			string strInput = textNameH.Text;
			// The id must be numeric and must appear in the sys_action_id column of the grid's
			// current data. dgMain is already set at this point because Page_Load rebuilds the
			// grid before postback events are raised.
			if(LayUtil.IsNumeric(strInput) && LayUtil.ListsValue(dgMain.DataSource as DataSet, "sys_action_id", strInput))
			{
				RequestDA.DelTask(strInput);
				this.UpdateList();					
			}
		}

		/// <summary>
		/// Clears the grid's source and rebinds it from GetData, so the deleted task no longer
		/// shows in this response.
		/// </summary>
		private void UpdateList()
		{
			dgMain.ClearDataSource();
            dgMain.DataSource = GetData();
			dgMain.DataBind();           
		}
}
