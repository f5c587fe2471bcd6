/*
 * Shows an admin form for creating or editing one row of the user table, with the layout driven by
 * the "user" form XML. Every request checks admin login, then MyInit reads the row into ds, maps
 * column types and sizes, and rebuilds one absolutely positioned control per XML element.
 * ViewState["sys_username"] holds the original key: empty means a new user, otherwise the row
 * being edited. On save, sys_button1_Click checks the license and then CheckInput, after which
 * SaveData runs an INSERT or an UPDATE. GetUserInput reads values back by finding controls through
 * the ID prefixes that LoadCtrl assigned.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Exchange.WebServices.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Xml;
using System.Drawing;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;

public partial class Admin_UserInfo : System.Web.UI.Page
{
	public string strBackImg = "";
	/// <summary>
	/// Set by CheckInput to the trimmed username the user entered; it stays empty until a save is
	/// attempted.
	/// </summary>
	public string strNewPK = "";
	
    /// <summary>
    /// Form layout. Each child of the root becomes one control: the element name's prefix picks the
    /// control kind, InnerText names a user column (or holds caption text), and attributes give
    /// position, font, size and options. It is reloaded on every request.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal. Row 0 is the edited user; when it has no rows, GetValue returns new-user
    /// defaults instead.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Maps column name to type string from DataDesignDA.GetTblCol. CheckInput uses it to choose
    /// its checks; a column missing here skips all type checks.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps column name to size string. It supplies text box MaxLength in LoadCtrl and the length
    /// limit for Text columns in CheckInput.
    /// </summary>
    public Hashtable htColSize;
	
	private void Page_Init()
	{
		
 
	}

	/// <summary>
	/// Controls are created in code, so MyInit must run on every request, postbacks included.
	/// Otherwise GetUserInput finds nothing and the image button's Click never reaches
	/// sys_button1_Click.
	/// </summary>
	protected void Page_Load(object sender, System.EventArgs e) 
	{
	    // Runs before any data is read or any control is built.
	    LayUtil.CheckLoginAdmin(Session, Response);		

		if (!IsPostBack) 
		{
		    // Only on the first load, so the original key survives postbacks even after the user
		    // types a different name.
		    SaveQueryStr();	
		    // Hidden initially; ShowMsg later switches it to Normal to display validation or save
		    // errors.
		    this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		}				
		
		MyInit();			
	}
	
    private void SaveQueryStr()
    {
        // An empty value means the page creates a new user. Later code calls
        // ViewState["sys_username"].ToString() directly, so this entry is expected to exist on
        // every postback.
        this.ViewState["sys_username"]=LayUtil.GetQueryString(Request, "sys_username").Trim();
    }
       

    
	private void MyInit()
	{	
	    xmlForm=FormXMLUtil.LoadFormXML("user");

        // Must come after xmlForm is loaded, because it reads display-table attributes from it. It
        // must also come before LoadCtrl, because GetValue reads the ds it fills.
        LoadVal();    
        
        string strTableName="user";        
        // Rebuilt from the column metadata each request. Hashtable.Add throws if the same ColName
        // appears twice.
        htCols=new Hashtable();
        htColSize=new Hashtable();
        
        DataSet dsTbl=DataDesignDA.GetTblCol(strTableName);
        // When no metadata is returned, both maps stay empty.
        if(dsTbl!=null && dsTbl.Tables.Count>0)
        {
            foreach(DataRow dr in dsTbl.Tables[0].Rows)
            {
                htCols.Add(dr["ColName"].ToString(),dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(),dr["ColSize"].ToString());
            }
        }

		// Builds the controls only after ds and the maps are ready, since LoadCtrl reads both.
		LoadCtrl();	      
		LayUtil.SetFont(this.dialogMsg, Application);
	}	   	

	
    private void LoadVal()
    {
        string strTableName="user";        
        // Starts with every user column. Extra lookup columns are appended from the XML below.
        string strSQL="SELECT [" + strTableName + "].* ";
        
        string strDisTable, strDisLink, strMastLink;
        
        // An element whose displaytable is another table adds a correlated subquery aliased by its
        // InnerText. Example: displaytable="dept", displaytablelink="id",
        // mastertablelink="sys_dept", InnerText="dname" appends ", (SELECT dname FROM [dept] WHERE
        // [dept].id=[user].sys_dept) AS dname". GetValue can then read "dname" like any other
        // column.
        foreach(System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strDisTable=child.GetAttribute("displaytable") ;
            strDisLink=child.GetAttribute("displaytablelink") ;
            strMastLink=child.GetAttribute("mastertablelink") ;
            if (strDisTable!="" && strDisTable!=strTableName) 
            {
                strSQL+=", (SELECT "+child.InnerText+" FROM ["+strDisTable+"] WHERE [" + strDisTable + "]."+strDisLink+"=["+strTableName+"]."+strMastLink+") AS "+child.InnerText;
            }
        }
        
        strSQL+=" FROM [" + strTableName + "]";
        // A new user has an empty key. This filter only matches rows whose sys_username is NULL;
        // when there are none, GetValue falls back to its defaults.
        if(this.ViewState["sys_username"].ToString()== "")
        {
            strSQL+=" WHERE sys_username is Null";
        }
        else
        {
            // Single quotes are doubled inside the literal, so the key ab'c becomes 'ab''c'.
            strSQL+=" WHERE sys_username='"+this.ViewState["sys_username"].ToString().Replace("'","''")+"'";
        }
        ds=LayUtilDA.GetDSSQL(strSQL);
    }

    

    private void SetCtrlAtt(Control ctrl)
    {
    }
       
	/// <summary>
	/// Walks the form elements in document order and picks a branch by case-insensitive name
	/// prefix. The test order matters: "fieldc" is tested inside "field", and "sys_b" is tested
	/// before the broader "sys_". Each created control's ID is a prefix plus the element name
	/// ("lb", "hl", "dd", "text", "datepicker"), which GetUserInput relies on. Elements matching no
	/// prefix produce nothing. Font CSS for drop-downs collects in sbStyle and is written to
	/// StyleArea at the end.
	/// </summary>
	private void LoadCtrl()
	{
		Control phCtrls=this.phCtrls;
		
		// With no root element the method returns before StyleArea is filled, so no drop-down
		// style block is emitted.
		if (xmlForm.DocumentElement==null) return;
		
		
		//sys_usergroup,sys_assign,sys_autoassign,sys_userpwd
        StringBuilder sbStyle=new StringBuilder("<style type=\"text/css\">");
		string strVal;
		
		foreach(System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
		{
		    // Looked up for every element, including labels whose InnerText is caption text.
		    // GetValue returns "" when the text is not a column of ds.
		    strVal=GetValue(child.InnerText);
			// Label text is the element's InnerText passed through RplTm, not a value from the
			// data row.
			if (child.Name.Length>=5 && (child.Name.Substring(0,5).ToLower()=="label"))
			{
                System.Web.UI.WebControls.Label lb=new System.Web.UI.WebControls.Label();
                
                lb.Text=LayUtil.RplTm(Application,child.InnerText);
                lb.ID="lb" + child.Name;
			    lb.Style["Top"]=child.GetAttribute("top")+"px";  
			    lb.Style["Left"]=child.GetAttribute("left")+"px";                              
			    lb.Style["Position"]="absolute";   
			    lb.Font.Name=child.GetAttribute("font-family");
			    lb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
			    lb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			    if (child.GetAttribute("font-bold")=="true") lb.Font.Bold=true; 			    
                 
                phCtrls.Controls.Add(lb);  
                
	            // Only the exact string "1" takes focus; "01" would set no focus even though it is
	            // numeric.
	            if (child.GetAttribute("tabindex")=="1") 
	            {
	                lb.Focus();
	            }
			}
			else if (child.Name.Length>=13 && (child.Name.Substring(0,13).ToLower()=="readonlyfield"))
			{
                System.Web.UI.WebControls.Label lb=new System.Web.UI.WebControls.Label();
                
                lb.Text=strVal;
                lb.ID="lb" + child.Name;
			    lb.Style["Top"]=child.GetAttribute("top")+"px";  
			    lb.Style["Left"]=child.GetAttribute("left")+"px";                              
			    lb.Style["Position"]="absolute";   
			    lb.Font.Name=child.GetAttribute("font-family");
			    lb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
			    lb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                 
                phCtrls.Controls.Add(lb);  
                
	            if (child.GetAttribute("tabindex")=="1") 
	            {
	                lb.Focus();
	            }			
			}			
			else if (child.Name.Length>=9 && (child.Name.Substring(0,9).ToLower()=="hyperlink"))
			{
                HyperLink hl=new HyperLink();
                
                hl.Target=child.GetAttribute("target");
                // The URL may contain placeholders that RplDataVal fills from the loaded row ds.
                hl.NavigateUrl=LayUtil.RplDataVal(child.GetAttribute("url"),ds);
                
                // With an image, the link shows only the image and its tooltip, and the font
                // settings are skipped. Without one, InnerText becomes the styled link text.
                if (child.GetAttribute("image")!="")
                {
                    hl.ImageUrl=child.GetAttribute("image");
                    hl.ToolTip=LayUtil.RplTm(Application,child.GetAttribute("imagealt")) ;
                }
                else
                {
                    hl.Text=LayUtil.RplTm(Application,child.InnerText);
                    hl.Font.Name=child.GetAttribute("font-family");
                    hl.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
                    hl.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hl.ID="hl" + child.Name;
			    hl.Style["Top"]=child.GetAttribute("top")+"px";  
			    hl.Style["Left"]=child.GetAttribute("left")+"px";                              
			    hl.Style["Position"]="absolute";   
                 
                phCtrls.Controls.Add(hl);  
                
	            if (child.GetAttribute("tabindex")=="1") 
	            {
	                hl.Focus();
	            }								
			}	
			else if (child.Name.Length>=5 && (child.Name.Substring(0,5).ToLower()=="field"))		
			{ 
                if (child.Name.Length>=6 && child.Name.Substring(0,6).ToLower()=="fieldc")
                {
                    //combo list box
                    Infragistics.Web.UI.ListControls.WebDropDown gridDD=new Infragistics.Web.UI.ListControls.WebDropDown();
                    gridDD.ID="dd" + child.Name;
                    
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) ) 
                    {
                        gridDD.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    string strField=child.GetAttribute("width");
                    
                    if (!LayUtil.IsNumeric(strField)) 
                    {
                        strField=LayUtil.DDDefWidth;
                    }
                    
                    gridDD.Width=new Unit(strField+"px");   
                    // Drop-down fonts are also emitted as CSS into sbStyle. The Font properties
                    // set below are not the only styling applied.
                    sbStyle.Append(LayUtil.GetDropDownFontCss(gridDD,child.GetAttribute("font-family"),child.GetAttribute("font-size")+"px"));  
                    
                    gridDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    
                    gridDD.Style["Top"]=child.GetAttribute("top")+"px";  
                    gridDD.Style["Left"]=child.GetAttribute("left")+"px";  
                    gridDD.Style["Position"]="absolute";                                
                    
                    // Stacking order is 20000 minus the top offset, so a drop-down higher on the
                    // form opens over the ones below it. For example, top=120 gives 19880 and
                    // top=200 gives 19800. A non-integer top keeps 20000.
                    string strZIndex="20000";
                    string strTop=child.GetAttribute("top") ;
                    int iTop=0; 
                    if (Int32.TryParse(strTop,out iTop))
                    {
                        strZIndex=(20000-iTop).ToString() ;
                    }
                    gridDD.Style["Z-Index"]=strZIndex ; 
        			    
                    gridDD.DropDownContainerMaxHeight=new Unit(LayUtil.DropDownMaxHeight) ;     
                    // Container height 0 together with the maximum height above lets the list size
                    // itself up to that maximum.
                    gridDD.DropDownContainerHeight=new Unit("0px") ;     				
			            
                    gridDD.Font.Name=child.GetAttribute("font-family");
                    gridDD.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
                    gridDD.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    gridDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                                                       
                    
			        bool bDDEmpty=false ;
			        // Any value other than "true" in userreq sets bDDEmpty to true; the flag is
			        // passed as SetDropDown's bEmpty argument.
			        if(child.GetAttribute("userreq")!="true" ) 
			        {
			            bDDEmpty=true ;
			        }	
			            
                    // Fills the items from the list named in "values" and may preselect that
                    // list's default.
                    SetDropDown(gridDD,child.GetAttribute("values"),bDDEmpty);
                    
		            

                    // Replaces the selection only when the row holds a value, so a new user keeps
                    // the default chosen in SetDropDown.
                    if(strVal!="")
                    {
                        gridDD.SelectedValue=strVal;
                    }                
                    
                    phCtrls.Controls.Add(gridDD);                                    
                    
		            if (child.GetAttribute("tabindex")=="1") 
		            {
		                gridDD.Focus();
		            }
                }
                else
                {
                    // A column with no known type gets no control at all. GetUserInput then
                    // returns "" for it.
                    string strFieldType=DataDesignDA.GetFieldType("user",child.InnerText);    
                    if (strFieldType== "") continue;
                    
                    // The editor sits inside a positioned div. GetUserInput later looks it up
                    // under the ID "html" plus the element name.
                    if (child.GetAttribute("htmleditor")== "true")
                    {
                        RadEditor gridHTML=LayUtil.CreateHTMLEditor(this.Page,child);
                    
                        gridHTML.Content=strVal;
           				HtmlGenericControl div1=new HtmlGenericControl("div");
			            div1.Style["Top"]=child.GetAttribute("top")+"px";  
			            div1.Style["Left"]=child.GetAttribute("left")+"px";                              
			            div1.Style["Position"]="absolute";      
			            
			            div1.Controls.Add(gridHTML);
                 
                        phCtrls.Controls.Add(div1);  						
                        
		                if (child.GetAttribute("tabindex")=="1") 
		                {
		                    gridHTML.Focus();
		                }	
                    }
                    else if (strFieldType== "DateTime")
                    {
                        string strField=child.GetAttribute("width");
                        
                        if (!LayUtil.IsNumeric(strField)) 
                        {
                            strField=LayUtil.DatePickerDefWidth;
                        }		
                               
                        
                        WebDatePicker gridDT=new WebDatePicker() ;
                        gridDT.Width=new Unit(strField+"px") ;
                        gridDT.ID="datepicker" + child.Name;
                        // "g" is the general short date plus short time pattern, used both for
                        // display and for editing.
                        gridDT.DisplayModeFormat="g";
			            gridDT.EditModeFormat="g";
                        gridDT.Buttons.SpinButtonsDisplay=Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;

                        gridDT.Font.Name=child.GetAttribute("font-family");
                        gridDT.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
                        gridDT.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        
                        gridDT.Style["Top"]=child.GetAttribute("top")+"px";  
                        gridDT.Style["Left"]=child.GetAttribute("left")+"px";        
                        gridDT.Style["Position"]="absolute";

                        gridDT.CalendarAnimation.SlideOpenDirection=Infragistics.Web.UI.SlideDirection.Down;

                        // A stored value is parsed back to DateTime. A new empty value becomes the
                        // current time only when autopopulate is "true"; otherwise the picker is
                        // nullable and left blank.
                        if (strVal!="")
                        {
                            DateTime dtmVal=DateTime.Parse(strVal);
                            gridDT.Value=dtmVal;
                        }
                        else if (child.GetAttribute("autopopulate")=="true")
                        {
                            DateTime dtmVal=DateTime.Now;
                            gridDT.Value=dtmVal;
                        }
                        else
                        {
                            gridDT.Nullable=true;
                            gridDT.Value=null;
                        }
                        
                        phCtrls.Controls.Add(gridDT) ; 
                        
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) 
                        {
		                    gridDT.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                        }

		                if (child.GetAttribute("tabindex")=="1") 
		                {
		                    gridDT.Focus();
		                }                        
                        
                    }
                    else
                    {
                        System.Web.UI.WebControls.TextBox tb=new System.Web.UI.WebControls.TextBox();

                        tb.ID="text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                        }
			            tb.Style["Top"]=child.GetAttribute("top")+"px";  
			            tb.Style["Left"]=child.GetAttribute("left")+"px";                             
			            tb.Style["Position"]="absolute";   
			            tb.Font.Name=child.GetAttribute("font-family");
			            tb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
			            tb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        
                        
                        string strField=child.GetAttribute("width");
                        
                        if (!LayUtil.IsNumeric(strField)) 
                        {
                            strField=LayUtil.TextDefWidth;
                        }                        
                        
                        tb.Width=new Unit(strField+"px");   

                        string strField1=child.GetAttribute("height");            
                        
                        // Here height counts rows of 16 pixels each: height="3" gives a 48px
                        // multi-line box. The sys_ branch below uses height directly as pixels.
                        if (LayUtil.IsNumeric(strField1)) 
                        {
			                tb.TextMode=TextBoxMode.MultiLine;
			                tb.Height=new Unit((int.Parse(strField1)*16).ToString()+"px");                                
                        }
   
                        // Decimal columns are shown with two places: "12.5" becomes "12.50".
                        if (strFieldType=="Decimal" && LayUtil.IsNumeric(strVal))
                        {
                            strVal=String.Format("{0:F2}",decimal.Parse(strVal));
                        }                         
			            tb.Text=strVal;  
			            
			            // Uses the column's stored size as the input limit. A size that will not
			            // parse as int is ignored and leaves MaxLength unset.
			            string strSize=htColSize[child.InnerText].ToString();
			            
				        if (LayUtil.IsNumeric(strSize))
				        {
				            try
				            {
				                tb.MaxLength=int.Parse(strSize);
				            }
				            catch
				            {
				            }
				        }

                        phCtrls.Controls.Add(tb);   
                        
		                if (child.GetAttribute("tabindex")=="1") 
		                {
		                    tb.Focus();
		                }            
                    }
                    
                    
                }
			}		
			else if (child.Name.Length>=5 && (child.Name.Substring(0,5).ToLower()=="image"))
			{
                System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();

                // For image elements, InnerText is the image URL rather than a column name.
                image.Src=child.InnerText;
			    image.Border=0;
			    image.Style["Cursor"]="auto !important";
			    image.Style["Top"]=child.GetAttribute("top")+"px";  
			    image.Style["Left"]=child.GetAttribute("left")+"px";                              
			    image.Style["Position"]="absolute";      
			    
			    if (LayUtil.IsNumeric(child.GetAttribute("width"))) image.Width=int.Parse(child.GetAttribute("width")); 
			    if (LayUtil.IsNumeric(child.GetAttribute("height"))) image.Height=int.Parse(child.GetAttribute("height")); 
                 
                phCtrls.Controls.Add(image);  
                
	            if (child.GetAttribute("tabindex")=="1") 
	            {
	                image.Focus();
	            }                                      
			}
			else if (child.Name.Length>=5 && (child.Name.Substring(0,5).ToLower()=="sys_b"))
			{
			    if (LayUtil.GetAttribute(child,"hide")=="true") continue;
			    
			    // sys_button1 is the save button. It gets no explicit ID, so its generated ID
			    // depends on control order. The element order must stay the same between requests
			    // for its Click event to be raised.
			    if (child.Name=="sys_button1")
			    {
                ImageButton ib=new ImageButton();
                ib.ImageUrl=child.GetAttribute("image");
                ib.Click+=new System.Web.UI.ImageClickEventHandler(this.sys_button1_Click);
			           ib.ToolTip=LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
			           ib.Style["cursor"]="hand";
			           ib.Style["Top"]=child.GetAttribute("top")+"px";  
			           ib.Style["Left"]=child.GetAttribute("left")+"px";                              
			           ib.Style["Position"]="absolute";     
                 
                phCtrls.Controls.Add(ib);  
                
	            if (child.GetAttribute("tabindex")=="1") 
	            {
	                ib.Focus();
	            }
			    }
			    else
			    {
                    // Every other sys_b button is a plain image link back to UGAnalyst.aspx, the
                    // same page the save redirects to.
                    HyperLink hl=new HyperLink();
                    hl.NavigateUrl="UGAnalyst.aspx";
                    hl.ImageUrl=child.GetAttribute("image");
                    hl.ToolTip=LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
                    hl.ID="hl" + child.Name;
			        hl.Style["Top"]=child.GetAttribute("top")+"px";  
			        hl.Style["Left"]=child.GetAttribute("left")+"px";                              
			        hl.Style["Position"]="absolute";      
                 
                    phCtrls.Controls.Add(hl);  
                    
	                if (child.GetAttribute("tabindex")=="1") 
	                {
	                    hl.Focus();
	                }  
                }  		                                     
			}	
			else if (child.Name.Length>=4 && (child.Name.Substring(0,4).ToLower()=="sys_"))
			{
			    // The username box is read-only when editing, so the key can be chosen only for a
			    // new user. GetUpdCmd never writes this column.
			    if (child.InnerText== "sys_username")
			    {
                    System.Web.UI.WebControls.TextBox tb=new System.Web.UI.WebControls.TextBox();
                    tb.Text=strVal;   
                    tb.ID="text" + child.Name;  
                    
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) )
                    {
                        tb.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                    }
                        
                    if (this.ViewState["sys_username"].ToString()!="")
                    {
                        tb.ReadOnly=true;
                    }
                    
			        string strField=child.GetAttribute("width");
                    
                    if (!LayUtil.IsNumeric(strField)) 
                    {
                        strField=LayUtil.TextDefWidth;
                    }             
                    tb.Width=new Unit(strField+"px");
			        tb.Style["Top"]=child.GetAttribute("top")+"px";  
			        tb.Style["Left"]=child.GetAttribute("left")+"px";                             
			        tb.Style["Position"]="absolute";   
			        tb.Font.Name=child.GetAttribute("font-family");
			        tb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
			        tb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			            
			        string strSize=htColSize[child.InnerText].ToString();
			            
				    if (LayUtil.IsNumeric(strSize))
				    {
				        try
				        {
				            tb.MaxLength=int.Parse(strSize);
				        }
				        catch
				        {
				        }
				    }

                    
                    phCtrls.Controls.Add(tb);       
                    
                    // Repeats the TabIndex assignment made before the control was added.
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                    }
                                                 
	                if (child.GetAttribute("tabindex")=="1") 
	                {
	                    tb.Focus();
	                }  
			    }
			    else if (child.InnerText== "sys_usergroup")
			    {			   
				    //combo list box
				    Infragistics.Web.UI.ListControls.WebDropDown gridDD=new Infragistics.Web.UI.ListControls.WebDropDown();
				    gridDD.ID="dd" + child.Name;
				    
				    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) ) 
				    {
					    gridDD.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
				    }

				    gridDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
				    string strField=child.GetAttribute("width");
				    
				    if (!LayUtil.IsNumeric(strField)) 
				    {
					    strField=LayUtil.DDDefWidth;
				    }
				    
				    gridDD.Width=new Unit(strField+"px");   
				
				    sbStyle.Append(LayUtil.GetDropDownFontCss(gridDD,child.GetAttribute("font-family"),child.GetAttribute("font-size")+"px"));                 
				    
				    string strZIndex="20000";
				    string strTop=child.GetAttribute("top") ;
				    int iTop=0; 
				    if (Int32.TryParse(strTop,out iTop))
				    {
				        strZIndex=(20000-iTop).ToString() ;
				    }
				    gridDD.Style["Z-Index"]=strZIndex ; 
				    
				    gridDD.DropDownContainerMaxHeight=new Unit(LayUtil.DropDownMaxHeight) ;     
				    gridDD.DropDownContainerHeight=new Unit("0px") ;  
				    gridDD.EnableTheming = false;

				    gridDD.Style["Top"]=child.GetAttribute("top")+"px";  
				    gridDD.Style["Left"]=child.GetAttribute("left")+"px";                              
				    gridDD.Style["Position"]="absolute";   
				
				    gridDD.Font.Name=child.GetAttribute("font-family");
				    gridDD.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
				    gridDD.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				                
				    Infragistics.Web.UI.ListControls.DropDownItem ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("Administrator","administrator");
				    gridDD.Items.Add(ddItem);
				    ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("Standard","standard");
				    gridDD.Items.Add(ddItem);
				    
				    if (strVal=="")
				    {
					    gridDD.SelectedValue="standard";
				    }
				    else
				    {
					    gridDD.SelectedValue=strVal;
				    }

				    phCtrls.Controls.Add(gridDD);                                

			    }
			    else if (child.InnerText== "sys_assign")
			    {			   
				    //combo list box
				    Infragistics.Web.UI.ListControls.WebDropDown gridDD=new Infragistics.Web.UI.ListControls.WebDropDown();
				    gridDD.ID="dd" + child.Name;
				    gridDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
				    
				    
				    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) ) 
				    {
					    gridDD.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
				    }
				    
				    string strField=child.GetAttribute("width");
				    
				    if (!LayUtil.IsNumeric(strField)) 
				    {
					    strField=LayUtil.DDDefWidth;
				    }
				    
				    gridDD.Width=new Unit(strField+"px");   
				    
				    sbStyle.Append(LayUtil.GetDropDownFontCss(gridDD,child.GetAttribute("font-family"),child.GetAttribute("font-size")+"px"));  
				    
				    
				    string strZIndex="20000";
				    string strTop=child.GetAttribute("top") ;
				    int iTop=0; 
				    if (Int32.TryParse(strTop,out iTop))
				    {
				        strZIndex=(20000-iTop).ToString() ;
				    }
				    gridDD.Style["Z-Index"]=strZIndex ; 
				    
				    gridDD.DropDownContainerMaxHeight=new Unit(LayUtil.DropDownMaxHeight) ;     
				    gridDD.DropDownContainerHeight=new Unit("0px") ;     				
				    
				    gridDD.Style["Top"]=child.GetAttribute("top")+"px";  
				    gridDD.Style["Left"]=child.GetAttribute("left")+"px";                              
				    gridDD.Style["Position"]="absolute";   
				
				    gridDD.Font.Name=child.GetAttribute("font-family");
				    gridDD.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
				    gridDD.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				
				    Infragistics.Web.UI.ListControls.DropDownItem ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("Yes","1");
				    gridDD.Items.Add(ddItem);
				    ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("No","0");
				    gridDD.Items.Add(ddItem);

				    // Assigned even when empty, unlike the fieldc branch.
				    gridDD.SelectedValue=strVal;

				    phCtrls.Controls.Add(gridDD);                                      
			    }			    
			    else if (child.InnerText== "sys_autoassign")
			    {			   
				    //combo list box
				    Infragistics.Web.UI.ListControls.WebDropDown gridDD=new Infragistics.Web.UI.ListControls.WebDropDown();
				    gridDD.ID="dd" + child.Name;
				    gridDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
				    
				    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) ) 
				    {
					    gridDD.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
				    }
				    
				    string strField=child.GetAttribute("width");
				    
				    if (!LayUtil.IsNumeric(strField)) 
				    {
					    strField=LayUtil.DDDefWidth;
				    }
				    
				    gridDD.Width=new Unit(strField+"px");   
				    
				    sbStyle.Append(LayUtil.GetDropDownFontCss(gridDD,child.GetAttribute("font-family"),child.GetAttribute("font-size")+"px"));                        
				    
				    string strZIndex="20000";
				    string strTop=child.GetAttribute("top") ;
				    int iTop=0; 
				    if (Int32.TryParse(strTop,out iTop))
				    {
				        strZIndex=(20000-iTop).ToString() ;
				    }
				    gridDD.Style["Z-Index"]=strZIndex ; 
				    
				    gridDD.DropDownContainerMaxHeight=new Unit(LayUtil.DropDownMaxHeight) ;     
				    gridDD.DropDownContainerHeight=new Unit("0px") ;     				
				    
				    gridDD.Style["Top"]=child.GetAttribute("top")+"px";  
				    gridDD.Style["Left"]=child.GetAttribute("left")+"px";                              
				    gridDD.Style["Position"]="absolute";   
				
				    gridDD.Font.Name=child.GetAttribute("font-family");
				    gridDD.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
				    gridDD.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				
				    Infragistics.Web.UI.ListControls.DropDownItem ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("Yes","1");
				    gridDD.Items.Add(ddItem);
				    ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("No","0");
				    gridDD.Items.Add(ddItem);
				
				    gridDD.SelectedValue=strVal;                        

				    phCtrls.Controls.Add(gridDD);                                      
			    }			        
			    else if (child.InnerText== "sys_userpwd")
			    {   			   
				    System.Web.UI.WebControls.TextBox tb=new System.Web.UI.WebControls.TextBox();
                    tb.ID="text" + child.Name;
                    tb.TextMode=TextBoxMode.Password;
				    
				    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) )
				    {
					    tb.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
				    }
				    string strField=child.GetAttribute("width");
				    
				    if (!LayUtil.IsNumeric(strField)) 
				    {
					    strField=LayUtil.TextDefWidth;
				    }             
				    tb.Width=new Unit(strField+"px");
				    tb.Style["Top"]=child.GetAttribute("top")+"px";  
				    tb.Style["Left"]=child.GetAttribute("left")+"px";                              
				    tb.Style["Position"]="absolute";   
				    tb.Font.Name=child.GetAttribute("font-family");
				    tb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
				    tb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				    
				    string strSize=htColSize[child.InnerText].ToString();
				    
				    if (LayUtil.IsNumeric(strSize))
				    {
				        try
				        {
				            tb.MaxLength=int.Parse(strSize);
				        }
				        catch
				        {
				        }
				    }
				   
				    phCtrls.Controls.Add(tb);    
				    
				    if (child.GetAttribute("tabindex")=="1") 
				    {
				        tb.Focus();
				    }  
			    }	
			    else if (child.GetAttribute("htmleditor")== "true")
			    {			    
                    RadEditor gridHTML=LayUtil.CreateHTMLEditor(this.Page,child);
               
                    gridHTML.Content=strVal;
	                HtmlGenericControl div1=new HtmlGenericControl("div");
		            div1.Style["Top"]=child.GetAttribute("top")+"px";  
		            div1.Style["Left"]=child.GetAttribute("left")+"px";                              
		            div1.Style["Position"]="absolute";      
		            
		            div1.Controls.Add(gridHTML);
                 
                    phCtrls.Controls.Add(div1);  		
				    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) )
				    {
					    gridHTML.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
				    }

				    if (child.GetAttribute("tabindex")=="1") 
				    {
					    gridHTML.Focus();
				    }	                    
			    }
			    else 
			    {
                    System.Web.UI.WebControls.TextBox tb=new System.Web.UI.WebControls.TextBox();
                    tb.Text=strVal;   
                    tb.ID="text" + child.Name;      
                    
                    // The rate column is shown with two places, for example "7" becomes "7.00".
                    // Its new-user default from GetValue is "0".
                    if (child.InnerText== "sys_requestcost_rate" && LayUtil.IsNumeric(strVal))
                    {
                        tb.Text=String.Format("{0:F2}",decimal.Parse(strVal));
                    }                      
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")) )
                    {
                        tb.TabIndex=Int16.Parse(child.GetAttribute("tabindex"));
                    }
			        string strField=child.GetAttribute("width");
                    
                    if (!LayUtil.IsNumeric(strField)) 
                    {
                        strField=LayUtil.TextDefWidth;
                    }             
                    tb.Width=new Unit(strField+"px");
			        tb.Style["Top"]=child.GetAttribute("top")+"px";  
			        tb.Style["Left"]=child.GetAttribute("left")+"px";                              
			        tb.Style["Position"]="absolute";   
			        tb.Font.Name=child.GetAttribute("font-family");
			        tb.Font.Size=new FontUnit(child.GetAttribute("font-size")+"px");
			        tb.ForeColor=LayUtil.GetColorFrmStr(child.GetAttribute("color"));
			        
			        string strField1=child.GetAttribute("height");            
                    
                    if (LayUtil.IsNumeric(strField1)) 
                    {
				        tb.TextMode=TextBoxMode.MultiLine;
				        // In this branch height is taken directly as pixels.
				        tb.Height=new Unit(strField1+"px");                                
                    }
			            
			        string strSize=htColSize[child.InnerText].ToString();
			            
				    if (LayUtil.IsNumeric(strSize))
				    {
				        try
				        {
				            tb.MaxLength=int.Parse(strSize);
				        }
				        catch
				        {
				        }
				    }
			            
                    phCtrls.Controls.Add(tb);  

		            if (child.GetAttribute("tabindex")=="1") 
		            {
		                tb.Focus();
		            }      			        
			    } 
			}					
		}           
		
		sbStyle.AppendLine("</style>") ;
		// The collected drop-down CSS is written into the StyleArea element once, after all
		// controls exist.
		StyleArea.InnerHtml=sbStyle.ToString();
	}

    /// <summary>
    /// Every caller returns right after this call, so the dialog appears on the page rendered for
    /// that postback.
    /// </summary>
    private void ShowMsg(string strMsg)
    {	
	    this.lbMsg.Text=strMsg;
	    this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }    
   
    /// <summary>
    /// Reads one element's current value using the same ID scheme LoadCtrl used. It returns "" for
    /// labels, images, links, buttons and unknown prefixes, and when the control is not found. Date
    /// columns return the picker's formatted Text, which the command builders parse back with
    /// DateTime.Parse.
    /// </summary>
    private string GetUserInput(System.Xml.XmlElement child)
    {
	    string strVal="";

	    Control ph=this.phCtrls;

	    // Same prefix test as LoadCtrl, case-insensitive, with fieldc checked before the HTML and
	    // type-based cases.
	    if (child.Name.Length>=5 && child.Name.Substring(0,5).ToLower()=="field")
	    {
		    if (child.Name.Length>=6 && child.Name.Substring(0,6).ToLower()=="fieldc")
		    {
			    Infragistics.Web.UI.ListControls.WebDropDown ddg=(Infragistics.Web.UI.ListControls.WebDropDown) ph.FindControl("dd"+child.Name);
			    if (ddg!=null)
			    {
				    strVal=ddg.SelectedValue;
			    }
		    }
		    else if (child.GetAttribute("htmleditor")== "true")
		    {
			    Telerik.Web.UI.RadEditor ddg=(Telerik.Web.UI.RadEditor) ph.FindControl("html"+child.Name);
			    if (ddg!=null)
			    {
				    strVal=ddg.Content;
			    }
		    }
		    else if(DataDesignDA.GetFieldType("user",child.InnerText)== "DateTime")
		    {
			    Infragistics.Web.UI.EditorControls.WebDatePicker ddg=(Infragistics.Web.UI.EditorControls.WebDatePicker) ph.FindControl("datepicker"+child.Name);
			    if (ddg!=null)
			    {
				    strVal=ddg.Text;
			    }                       
		    }
		    else
		    {
			    TextBox tb=(TextBox) ph.FindControl("text"+child.Name);
			    if (tb!=null)
			    {
				    strVal=tb.Text;
			    }                        
		    }
	    }
	    else if (child.Name.Length>=4 && (child.Name.Substring(0,4).ToLower()=="sys_"))
	    {
		    // sys_b button elements also reach this branch and fall through to the text lookup,
		    // which finds nothing and returns "".
		    if (child.InnerText== "sys_usergroup"  || child.InnerText== "sys_assign" || child.InnerText== "sys_autoassign")
		    {
			    Infragistics.Web.UI.ListControls.WebDropDown ddg=(Infragistics.Web.UI.ListControls.WebDropDown) ph.FindControl("dd"+child.Name);
			    if (ddg!=null)
			    {
				    strVal=ddg.SelectedValue;
			    }
		    }
		    else if (child.GetAttribute("htmleditor")== "true")
		    {
			    Telerik.Web.UI.RadEditor ddg=(Telerik.Web.UI.RadEditor) ph.FindControl("html"+child.Name);
			    if (ddg!=null)
			    {
				    strVal=ddg.Content;
			    }
		    }
		    else
		    {
			    TextBox tb=(TextBox) ph.FindControl("text"+child.Name);
			    if (tb!=null)
			    {
				    strVal=tb.Text;
			    }                        
		    }
	    }
	    

	    return strVal;
    }

    /// <summary>
    /// Validates every element in order. The first failure shows a message and returns false, so
    /// only one error is reported at a time. Without a root element there is nothing to check and
    /// it returns true.
    /// </summary>
    private bool CheckInput()
    {  	    
	    if (xmlForm.DocumentElement==null) return true;

	    string strVal;
	    string strCaption;
	    
	    foreach(System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
	    {	
		    strVal=GetUserInput(child);
		    
		    // Messages name the field by its caption attribute when set, otherwise by the column
		    // name.
		    strCaption=(!string.IsNullOrEmpty(child.GetAttribute("caption")))? child.GetAttribute("caption"):child.InnerText;
            // The username is trimmed and must be non-empty. Uniqueness is checked only when it
            // differs from the original key. For a new user the original key is "", so any name is
            // checked.
            if (child.InnerText=="sys_username" )
            {
                strVal=strVal.Trim();
                
                if ( strVal=="" )
                {
                    ShowMsg("sys_username cannot be empty.");
                    return false;
                }
                
                strNewPK=strVal ;
                string strOrgPK="";
				if (this.ViewState["sys_username"] !=null)
				{
					strOrgPK=this.ViewState["sys_username"].ToString() ;
				}
                
				if (strOrgPK!=strNewPK && UserDA.CheckExistUser(strVal))
				{
					ShowMsg("You already have this username established.");
					return false;
				}
            }
            // The rate must be numeric whatever its element name or required flag.
            if (child.InnerText=="sys_requestcost_rate" && !LayUtil.IsNumeric(strVal ))
            {
				ShowMsg("sys_requestcost_rate should be a number.");
				return false;            
            }
            
		    // Type and required checks apply only to elements named sys_field* or field*. Unlike
		    // LoadCtrl, this prefix test is case-sensitive.
		    if((child.Name.Length>=9 && child.Name.Substring(0,9)=="sys_field") || (child.Name.Length>=5 && child.Name.Substring(0,5)== "field")) 
		    {
                if ( htCols[child.InnerText]!=null)
                {
                    string strFieldType=htCols[child.InnerText].ToString() ;
                
		            // Integer values must fit in 16 bits, and the sys_field1 element is exempt.
		            // "12a" fails the first test; "40000" passes it but fails the range test.
		            if (strFieldType=="Integer")
		            {
		                if((strVal!="" )&& (child.Name!="sys_field1"))
		                {
                            if(!LayUtil.IsNumeric(strVal))
                            {
                                ShowMsg("You must enter a numeric value in the \""+strCaption+"\" field.");
                                return false;
                            }
                            
                            int iVal;
                            
                            if(!int.TryParse(strVal,out iVal) || iVal>32767 || iVal <-32768)
                            {
                                ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \""+strCaption+"\" field.");
                                return false;
                            }
		                }			    
		            }
		            else if (strFieldType=="Decimal")
		            {
		                if((strVal!="" )&& (!LayUtil.IsNumeric(strVal)))
		                {
                            ShowMsg("You must enter a numeric value in the \""+strCaption+"\" field.");
                            return false;			           
		                }
		            }
		            else if (strFieldType=="DateTime")
		            {
		            }
		            else if (strFieldType=="Text")
		            {
				        // Text columns are limited to the size from htColSize: with size 50, a
				        // 51-character entry is rejected.
				        string strMaxLen="";
				        if (htColSize[child.InnerText]!=null)
				        {
				            strMaxLen=htColSize[child.InnerText].ToString() ;
				        }
				        
				        if ((strMaxLen!="" && LayUtil.IsNumeric(strMaxLen)) && strVal.Length>int.Parse(strMaxLen))
				        {
				            ShowMsg("You can only enter a maximum of "+strMaxLen+" characters in the \""+strCaption+"\" field.");
				            return false;
				        }		            
		            }
		            
		            // When editing an existing user, a required password may be left empty because
		            // the stored one is kept.
		            bool bKeepPwd=(child.InnerText=="sys_userpwd" && this.ViewState["sys_username"]!=null && this.ViewState["sys_username"].ToString()!="");
		            if (child.GetAttribute("userreq")=="true" && strVal=="" && !bKeepPwd)
		            {
		                ShowMsg("You must enter a value in the \""+strCaption+"\" field.");
		                return false;
		            }                    
                    
                }
            }
	    }	
	    
	    return true;
    }   
	
    private SqlCommand GetInsCmd() 
    {
	    SqlCommand insCmd = new SqlCommand();
	    insCmd.CommandText="";	    

        insCmd.CommandType=CommandType.Text;		

        SqlParameter para;

        string strSQL;
        bool bFirst=true;
        strSQL="INSERT INTO [user](" ;        
        string strPara=" VALUES(";   

	    string strVal;            
        foreach(System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
           strVal = GetUserInput(child);
            
            if (child.InnerText== "sys_username"  )
            {
                //trim sys_username to prevent user to enter leading and leading space
                strVal=strVal.Trim();   
                // Stores the new trimmed name as the key so SaveData can pass it to
                // AddReqClass2NewUser after the insert. This runs whatever the element's name
                // prefix.
                this.ViewState["sys_username"]=strVal;                    
            }

			if((child.Name.Length>=9 && child.Name.Substring(0,9)=="sys_field") || (child.Name.Length>=5 && child.Name.Substring(0,5)== "field")) 
			{	
			    // The comma goes before every column except the first. The fixed list at the end
			    // also starts with a comma, so at least one sys_field/field element must
			    // contribute a column.
			    if (!bFirst)
			    {
                    strSQL+= ",";
                    strPara+= ",";
			    }
			    bFirst=false;
			    
                strSQL+= child.InnerText;

                if ((strVal=="" ))
                {
                    strPara+="NULL";
                }
                else
                {
                    strPara+="@"+child.Name;                    

                    // @ pName, @ pType, @ pDirection, @ pSize, @ pValue 
                    para= new SqlParameter();
                    para.ParameterName="@"+child.Name;
                    para.Direction=ParameterDirection.Input;

                    // DateTime.MinValue is stored as NULL; any later date is stored as a DateTime
                    // parameter.
                    if (DataDesignDA.GetFieldType("user",child.InnerText)=="DateTime")
                    {
                        DateTime dtm=DateTime.Parse(strVal);
                        if (dtm>DateTime.MinValue)
                        {
                            para.Value=dtm;
                        }
                        else
                        {
                            para.Value = DBNull.Value;
                        }
                    }
                    else if(child.InnerText== "sys_requestcost_rate" )
                    {
                        if(LayUtil.IsNumeric(strVal ))
                        {
                            para.Value = decimal.Parse(strVal);
                        }
                        else
                        {
                            para.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date, non-rate values pass through RplTm before being stored.
                        para.Value = LayUtil.RplTm(Application,strVal);
                    }
                    insCmd.Parameters.Add(para);
                }       
			}
        }
        // These 21 columns are paired by position with the 21 literals below. For example,
        // sys_autorefresh gets 60, sys_home gets 1, and sys_userallowstats gets 0. Both strings
        // must be edited together to keep the pairs aligned.
        strSQL+=", sys_disabled, sys_reqaccess, sys_problemaccess, sys_changeaccess, sys_reqaccesssite, sys_statsaccess, sys_statsgroupaccess, sys_requestowner, sys_requestassign, sys_autorefresh, sys_home, sys_status_suspend, sys_updatesplash, sys_request_resultset_modify, sys_action_resultset_modify, sys_survey_resultset_modify, sys_selectenduser_resultset_modify, sys_userallowstats, sys_userallowmonitor, sys_userallowreport, sys_comment_pubpriv"; 
        strPara+=", 0, 0,0,0, 0, 0, 0, 0, 0, 60, 1, 0, 1, 1, 1, 1, 1, 0, 0, 0, 1";
        
        // Seven result-set layouts are copied from saved profiles, each through its own parameter.
        strSQL+=", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml" ; 
        strPara+=", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml" ; 
        para= new SqlParameter();
        para.ParameterName="@sys_request_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
        insCmd.Parameters.Add(para);	
      
        para= new SqlParameter();
        para.ParameterName="@sys_action_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
        insCmd.Parameters.Add(para);	
   
        para= new SqlParameter();
        para.ParameterName="@sys_survey_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
        insCmd.Parameters.Add(para);	
  
        para= new SqlParameter();
        para.ParameterName="@sys_selectenduser_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
        insCmd.Parameters.Add(para);		
        
        // The end-user request layout starts from the defaultrequest profile. Every child of a
        // "resultset" element whose name ends in "link" is removed. Those children are collected
        // first and removed afterwards, so the ChildNodes list is not changed while it is being
        // enumerated. An empty profile stores an empty string.
        string strXML=FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");

        XmlDocument doc=new XmlDocument();
        if (strXML!="")
        {
            doc.LoadXml(strXML);
            foreach(XmlElement x in doc.DocumentElement.ChildNodes)
            {
                if (x.Name=="resultset")
                {
                    string strElName;
                    ArrayList alLinks=new ArrayList();
                    foreach(XmlElement el in x.ChildNodes)
                    {
                        strElName=el.Name ;
                        if (strElName.EndsWith("link")) alLinks.Add(el);
                    }
                    foreach(XmlElement el in alLinks)
                    {
                        x.RemoveChild(el);
                    }
                }
            }
        }
        
        para= new SqlParameter();
        para.ParameterName="@sys_enduserqirequest_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = doc.InnerXml;
        insCmd.Parameters.Add(para); 

        para= new SqlParameter();
        para.ParameterName="@sys_problem_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
        insCmd.Parameters.Add(para);	   	         

        para= new SqlParameter();
        para.ParameterName="@sys_change_resultset_xml";
        para.Direction=ParameterDirection.Input;
        para.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
        insCmd.Parameters.Add(para);	           
        
        
        // Joins the column list and the VALUES list into one statement.
        strSQL+= ")"+strPara+")";
        insCmd.CommandText=strSQL;
        return insCmd;   	    
    }

    private SqlCommand GetUpdCmd() 
    {
	    SqlCommand insCmd = new SqlCommand();
	    insCmd.CommandText="";	    

        insCmd.CommandType=CommandType.Text;		

        SqlParameter para;

        string strSQL;
        bool bFirst=true;
        strSQL="UPDATE [user] SET " ;               
        string strVal ;
        
        foreach(System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The key column is never updated; its text box is also read-only when editing.
            if (child.InnerText== "sys_username"  )
            {
                 ///update secret key doesn;t support for sys_username
                continue;
            }

            strVal = GetUserInput(child);
            
            // An empty password entry leaves the stored password unchanged.
            if (child.InnerText== "sys_userpwd" && strVal=="")
            {
                //keep the current password when none is entered
                continue;
            }
            
			if ((child.Name.Length>=9 && child.Name.Substring(0,9)=="sys_field") || (child.Name.Length>=5 && child.Name.Substring(0,5)== "field"))  
			{	
			    if (!bFirst)
			    {
                    strSQL+= ",";
			    }
			    bFirst=false;
                
                if ((strVal=="" ))
                {
                    strSQL+=child.InnerText+"=NULL";
                }
                else
                {
                    // Non-empty values use the bracketed column name and a parameter named after
                    // the element.
                    strSQL+="["+child.InnerText+"]="+"@"+child.Name;                    

                    // @ pName, @ pType, @ pDirection, @ pSize, @ pValue 
                    para= new SqlParameter();
                    para.ParameterName="@"+child.Name;
                    para.Direction=ParameterDirection.Input;
                    
                    if (DataDesignDA.GetFieldType("user",child.InnerText)=="DateTime")
                    {
                        DateTime dtm=DateTime.Parse(strVal);
                        if (dtm>DateTime.MinValue)
                        {
                            para.Value=dtm;
                        }
                        else
                        {
                            para.Value = DBNull.Value;
                        }
                    }
                    else if(child.InnerText== "sys_requestcost_rate" )
                    {
                        if(LayUtil.IsNumeric(strVal ))
                        {
                            para.Value = decimal.Parse(strVal);
                        }
                        else
                        {
                            para.Value = DBNull.Value;
                        }
                    }                    
                    else
                    {
                        para.Value = LayUtil.RplTm(Application,strVal);
                    }
                    insCmd.Parameters.Add(para);
                }              
			}
        }
        strSQL+=" WHERE sys_username=@sys_username";

        // @ pName, @ pType, @ pDirection, @ pSize, @ pValue 
        para= new SqlParameter();
        para.ParameterName="@sys_username";
        para.Direction=ParameterDirection.Input;
        // Uses the key from the query string. GetInsCmd is not called on this path, so ViewState
        // still holds the original name.
        para.Value = this.ViewState["sys_username"].ToString();
        insCmd.Parameters.Add(para);
        
        insCmd.CommandText=strSQL;
        return insCmd;   	    
    }   
	
    /// <summary>
    /// Chooses INSERT when there is no original key, otherwise UPDATE, and returns whether the
    /// command ran. After a successful insert, AddReqClass2NewUser gets the name GetInsCmd placed
    /// in ViewState. A failed insert skips that call.
    /// </summary>
    private bool SaveData() 
    {
        SqlCommand cmd ;

        string strOldUserName="";
        if (this.ViewState["sys_username"] !=null)
        {
            strOldUserName=this.ViewState["sys_username"].ToString();
        }
        
	    if (strOldUserName=="")
	    {
            cmd=GetInsCmd() ;
            bool bln= LayUtilDA.RunSqlCmd(cmd);
            if(bln)
            {
                UserDA.AddReqClass2NewUser(this.ViewState["sys_username"].ToString());
            }
            return bln;
        }
        else
        {
            cmd=GetUpdCmd() ;
            return  LayUtilDA.RunSqlCmd(cmd);
        }
    	
    }   

    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
		// The license limit applies only to new users and is checked before validation, so no
		// field messages appear when the limit is reached.
		if (this.ViewState["sys_username"].ToString()=="" && !LicenseDA.AddNewUser(Application))
		{
			ShowMsg("Cannot create new "+Application["appuserterm"]+" because the "+Application["appuserterm"]+" license limit has been reached.");
			return;
		}
		
        // Nothing is saved unless every element passes CheckInput.
        if (!CheckInput()) return;
        if (SaveData())
        {
            // A successful save leaves this page. On failure the form stays populated with the
            // user's input.
            Response.Redirect("UGAnalyst.aspx");
        }
        else
        {
            ShowMsg("Failed to save data.");
        }
    }
    
    /// <summary>
    /// Fills a combo from the named list, always with a blank first item; text and value are both
    /// the listitem. For a new user, rows with non-empty isdefault are selected, and the last one
    /// wins. For an existing user the selection is reset to blank, and LoadCtrl then selects the
    /// stored value if there is one. The local ds hides the page's ds field.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds=LibComboDA.GetSubItemList(strList);
        
        Infragistics.Web.UI.ListControls.DropDownItem ddItem=new Infragistics.Web.UI.ListControls.DropDownItem("","");
        dd.Items.Add(ddItem);
		

        if (ds !=null && ds.Tables.Count >0)
	    {
            foreach(DataRow dr in ds.Tables[0].Rows)
            {
                ddItem=new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(),dr["listitem"].ToString());
                dd.Items.Add(ddItem);
                
                if(this.ViewState["sys_username"].ToString()=="" && dr["isdefault"].ToString()!="")
                {
                    dd.SelectedValue=dr["listitem"].ToString();
                }
            }
            
            if(this.ViewState["sys_username"].ToString()!="")
            {
                dd.SelectedValue="";
            }
        }
    }
    
	/// <summary>
	/// Returns one column of the loaded row as a string. When no row was loaded, it returns
	/// new-user defaults: sys_username "NewUser", sys_usergroup "standard", sys_assign and
	/// sys_autoassign "1", sys_requestcost_rate "0", and "" for everything else.
	/// </summary>
	public string GetValue(string strField)
	{	    
	    if(ds==null || ds.Tables.Count<=0 || ds.Tables[0].Rows.Count<=0)
	    {
	        string strValue="";
	        
	        switch (strField)
	        {
	            case "sys_username":
	                // Prefills the new user's name box. CheckInput still rejects it if a user with
	                // that name already exists.
	                strValue="NewUser" ;
	                break;
	            case "sys_usergroup":
	                strValue="standard" ;
	                break;
	            case "sys_assign":
	                strValue="1" ;
	                break;
	            case "sys_autoassign":
	                strValue="1" ;
	                break;
	            case "sys_requestcost_rate":
	                strValue="0" ;
	                break;
	            default:
	                strValue="" ;
	                break;
	        }
	        
	        return strValue;
	    }
	
		
		string strFieldValue;
		
		try
		{
			// A name that is not a column of ds (caption text, image URLs, and so on) throws here
			// and yields "". A database NULL also comes back as "".
			strFieldValue=ds.Tables[0].Rows[0][strField].ToString();
		}
		catch
	    {
	        strFieldValue="";
	    }

	    
		return strFieldValue;
	}	  
	
	
}
