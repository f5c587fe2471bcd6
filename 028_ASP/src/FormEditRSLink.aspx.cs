/*
 * Edits the heading, image and width attributes of one named element inside the current user's
 * form XML, then saves it and returns to the result-set designer page. The query string gives the
 * element and result set names, which are copied into text boxes on the first load so postback
 * handlers can read them back. Every request reloads the XML in MyInit before any click handler
 * runs. Handlers change that fresh copy, and changes last only once SaveXML writes it through
 * FormDesignerDA.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

public partial class Admin_FormEditRSLink : System.Web.UI.Page
{	
	public XmlDocument xmlForm;
	public DataSet ds;
	public Hashtable htROUser ;
	 
   protected void Page_Load(object sender, EventArgs e)
   {
    LayUtil.CheckLoginAdmin(Session,Response);	
     // Runs on postbacks too, so the save and delete handlers always work on a loaded xmlForm.
     MyInit();
     if (!IsPostBack)
     {
       InitCtrl();
     }
   }  
   private void MyInit()
   {
		LayUtil.SetFont(this.form1 ,Application);  		
		xmlForm=FormXMLUtil.LoadXML(Request ,Session["User"].ToString());
   }

	
   private void InitCtrl()
   {   
		dialogInfo.WindowState=Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
	    textSrchFormH.Text=LayUtil.GetQueryString(Request,"searchform" );
		textFormH.Text=LayUtil.GetQueryString(Request,"form" );
		textReqClassH.Text=LayUtil.GetQueryString(Request,"reqclass" );
		textEleH.Text=LayUtil.GetQueryString(Request,"element" ); 
		textQukInfoH.Text=LayUtil.GetQueryString(Request,"quickinfo" );
		textRessetH.Text=LayUtil.GetQueryString(Request,"resultset" );
		textGlobalH.Text =LayUtil.GetQueryString(Request,"global" );

		// Defaults shown when no element name is given or none matches; a match replaces all six
		// values.
		string heading="Enter Heading";
		string img="";
		string himg ="";
		string hunrdimg ="";
		string altimg ="";
		string width= "60";
 
		if (textEleH.Text !="")
		{
			// Searches every root child whose name starts with "result" in any case; if several
			// elements match, the last one found wins.
			foreach(XmlNode xnRS in xmlForm.DocumentElement.ChildNodes)
			{
				if (xnRS.Name.Substring (0,6).ToLower()=="result")
				{
					foreach(XmlNode xnChild in xnRS.ChildNodes)
					{
						if(xnChild.Name==textEleH.Text)
						{
							heading=LayUtil.GetAttribute(xnChild,"heading");
							img=LayUtil.GetAttribute(xnChild,"linkimg");
							himg=LayUtil.GetAttribute(xnChild,"linkhasitemsimg");
							hunrdimg=LayUtil.GetAttribute(xnChild,"linkhasunreaditemsimg");
							altimg=LayUtil.GetAttribute(xnChild,"linkimgalt");
							width=LayUtil.GetAttribute(xnChild,"width");
						}
					}
				}
			}
		}
		
		string strTable = LayUtil.GetAttribute(xmlForm.DocumentElement,"table" );
		if(strTable =="") strTable="user";

		 
		textHeading.Text =heading;
		textImg.Text =img;
		textHasItemImg.Text =himg;
		textHasUnRdItemImg.Text =hunrdimg;
		textImgAlt.Text =altimg;

   		// A percentage width such as "40%" goes to the percent box as "40"; any other value, such
   		// as "120", goes to textWidth.
   		if (LayUtil.IsPercentage (width))
   		{
   			textWidthP.Text = width.Substring (0,width.Length -1); 
   		}
		else 
		{
			textWidth.Text = width;
		}
		imgBack.PostBackUrl ="FormDesignerResultSet.aspx?global="+textGlobalH.Text +"&resultset="+textRessetH.Text  ;
		imgDel.Visible=false;
		

	}//initctrl
   

	protected void imgSave_Click(object sender, ImageClickEventArgs e)
	{
		// Both branches are followed by the save and the redirect.
		if (textEleH.Text !="")
		{	UpdateField();}
		else {AddField();}
		//save xml
		SaveXML();
		NavigateBack();
	}//imgSave_Click

	
	private void AddField()
	{
	}//AddField
	
	private void UpdateField()
	{ 
		if (textEleH.Text =="") return ;
		if (textEleH.Text !="")
		{
			// Only the first root child starting with "result" is searched, because the outer
			// break leaves after it whether or not an element matched.
			foreach(XmlElement xnRS in xmlForm.DocumentElement.ChildNodes)
			{
				if (xnRS.Name.Substring (0,6).ToLower()=="result")
				{
					foreach(XmlElement xnChild in xnRS.ChildNodes)
					{
						if(xnChild.Name==textEleH.Text)
						{
							LayUtil.SetAttribute(xnChild,"heading",textHeading.Text);
							LayUtil.SetAttribute(xnChild,"linkimg",textImg.Text);
							LayUtil.SetAttribute(xnChild,"linkhasitemsimg",textHasItemImg.Text);
							LayUtil.SetAttribute(xnChild,"linkhasunreaditemsimg",textHasUnRdItemImg.Text);
							LayUtil.SetAttribute(xnChild,"linkimgalt",textImgAlt.Text);
							// The percent box wins: "30" is stored as "30%", while a blank or
							// non-numeric entry stores textWidth unchanged.
							if(LayUtil.IsNumeric (textWidthP.Text))
							{
								LayUtil.SetAttribute(xnChild,"width",textWidthP.Text +"%");
							}
							else
							{
								LayUtil.SetAttribute(xnChild,"width",textWidth.Text );
							}
							break;
						}
					}
					break;
				}
			}
		}
	}//UpdateField
	
	public bool SaveXML()
	{
  		// With no result set name nothing is written and true is returned.
  		if (textRessetH.Text !="") 
  		{ 
	  			return FormDesignerDA.SaveUserRessetForm(textRessetH.Text ,Session["User"].ToString() ,xmlForm.InnerXml );
  		}
  		else return true;
	}//SaveXML
	
	protected void imgDel_Click(object sender, ImageClickEventArgs e)
	{ 
		if (textEleH.Text !="")
			{
				foreach(XmlNode xnRS in xmlForm.DocumentElement.ChildNodes)
				{
					if (xnRS.Name.Substring (0,6).ToLower()=="result")
					{
						foreach(XmlNode xnChild in xnRS.ChildNodes)
						{
							if(xnChild.Name==textEleH.Text)
							{
								xnRS.RemoveChild(xnChild);
								// The break stops enumerating a child list that RemoveChild has
								// just changed, so at most one element per result node is removed.
								break ;
							}
						}
					}
				}	
				SaveXML();
			}
		NavigateBack();
	}//imgDel_Click
	
	private void NavigateBack()
	{
		// Sends the global and result set values back so the designer page reopens the same result
		// set.
		Response.Redirect ("FormDesignerResultSet.aspx?global="+textGlobalH.Text +"&resultset="+textRessetH.Text  );

	}//NavigateBack
 
}//class
