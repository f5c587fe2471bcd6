/*
 * Lets the user pick a site, or a company and a site, depending on the "appcompanylevel" setting,
 * and saves the choice. The first load fills the dropdowns and shows the current values from
 * UserDA.GetfirstAction. Several company and site dropdown events refill the site list for the
 * chosen company. Save calls UserDA.UpdateSite and then UpdateSelectedVal, and Cancel calls only
 * UpdateSelectedVal. Both register a Navigate('') startup script and set Session["Action"].
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Infragistics.Web.UI.GridControls;

public partial class EuserAction : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // Cleared on every load. Only a successful save or a cancel sets it to "Action", so it
        // marks that one of those finished in this request.
        Session["Action"] = "";
        if (!IsPostBack)
        {
            DataSet ds;
            // Holds the current company and site, which both branches below copy into the lblex
            // labels.
            ds = UserDA.GetfirstAction();

            Infragistics.Web.UI.ListControls.DropDownItem newitem;

            // Only the exact string "true" shows the company controls; any other value takes the
            // site-only branch.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                lblComp.Visible = true;
                ddComp.Visible = true;
                lblSite.Visible = true;
                ddSite.Visible = true;
                DataSet cds;
                cds = UserDA.GetCompanies();
                // A blank entry with value "0" comes first, ahead of the company ids.
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
                ddComp.Items.Add(newitem);
                foreach (DataRow dr in cds.Tables[0].Rows)
                {
                    // The company id is both the text and the value, and the save and refill
                    // handlers rely on that match.
                    newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_company_id"].ToString(), dr["sys_company_id"].ToString());
                    ddComp.Items.Add(newitem);
                }
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Each row overwrites the labels, so with several rows only the last one stays
                    // visible.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        lblexComp.Visible = true;
                        lblexCompRs.Visible = true;
                        lblexSite.Visible = true;
                        lblexSiteRs.Visible = true;

                        lblexCompRs.Text = dr["sys_company_id"].ToString();
                        string stx1 = dr["sys_siteid"].ToString();
                        if (stx1.Contains('/'))
                        {
                            // Only the text after the first '/' is shown. For example, "A/B/C"
                            // gives IndexOf 1, and Remove(0, 2) leaves "B/C".
                            int rtx1 = stx1.IndexOf('/');
                            stx1 = stx1.Remove(0, rtx1 + 1);
                        }
                        lblexSiteRs.Text = stx1;
                    }
                }
            }
            else
            {
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                lblComp.Visible = false;
                ddComp.Visible = false;
                // In site-only mode the site list holds every site from GetSites instead of one
                // company's sites.
                lblSite.Visible = true;
                ddSite.Visible = true;
                DataSet cds;
                cds = UserDA.GetSites();
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
                ddSite.Items.Add(newitem);

                foreach (DataRow dr in cds.Tables[0].Rows)
                {
                    newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
                    ddSite.Items.Add(newitem);
                }

                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        lblexSite.Visible = true;
                        lblexSiteRs.Visible = true;
                        // Unlike the company branch, the site id is shown here without trimming at
                        // '/'.
                        lblexSiteRs.Text = dr["sys_siteid"].ToString();
                    }
                }
            }
        }
    }

    public void GetValue(string tes)
    {
        DataSet cds;
        cds = UserDA.GetSitesOnly(tes);

        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
        ddSite.Items.Add(newitem);
    }
    /// <summary>
    /// Clears the site list and refills it only when the selected company's text equals one of the
    /// ids from GetCompanies. If there is no match, the list stays empty.
    /// </summary>
    protected void ddComp_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        ddSite.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");

        DataSet ds1;
        ds1 = UserDA.GetCompanies();
        if (ds1 != null && ds1.Tables[0].Rows.Count > 0)
        {
            bool stf = false;

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                if (ddComp.SelectedItem != null)
                {
                    // Compares by the selected item's string form, not by its value.
                    if (ddComp.SelectedItem.ToString().Equals(dr["sys_company_id"].ToString()))
                    {
                        stf = true;
                        break;
                    }
                }
            }

            if (stf == true)
            {
                DataSet cds;
                cds = UserDA.GetSitesOnly(ddComp.SelectedItem.ToString());
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
                ddSite.Items.Add(newitem);

                foreach (DataRow dr in cds.Tables[0].Rows)
                {
                    newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
                    ddSite.Items.Add(newitem);
                }

                // "0" is the value of the leading blank entry, so the site choice resets to blank
                // after a refill.
                ddSite.SelectedValue = "0";
            }
        }
    }
    /// <summary>
    /// Unlike the other refill handlers, this one uses the company's SelectedValue directly without
    /// checking it against GetCompanies. It also guards only against a result with no tables.
    /// </summary>
    protected void ddComp_SelectionChanged(object sender, Infragistics.Web.UI.ListControls.DropDownSelectionChangedEventArgs e)
    {
        ddSite.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");

        DataSet cds;
        cds = UserDA.GetSitesOnly(ddComp.SelectedValue.ToString());
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
        ddSite.Items.Add(newitem);
        if (cds.Tables.Count > 0)
        {
            foreach (DataRow dr in cds.Tables[0].Rows)
            {
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
                ddSite.Items.Add(newitem);
            }
        }
    }
    /// <summary>
    /// Same refill as ddComp_ValueChanged, but it matches on SelectedValue and leaves the site
    /// selection unchanged.
    /// </summary>
    protected void ddSite_ItemRequested(object sender, Infragistics.Web.UI.ListControls.DropDownItemsRequestedEventArgs e)
    {
        ddSite.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");

        DataSet ds1;
        ds1 = UserDA.GetCompanies();
        if (ds1 != null && ds1.Tables[0].Rows.Count > 0)
        {
            bool stf = false;

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                if (ddComp.SelectedValue.ToString().Equals(dr["sys_company_id"].ToString()))
                {
                    stf = true;
                    break;
                }
            }

            if (stf == true)
            {
                DataSet cds;
                cds = UserDA.GetSitesOnly(ddComp.SelectedValue.ToString());
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
                ddSite.Items.Add(newitem);

                foreach (DataRow dr in cds.Tables[0].Rows)
                {
                    newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
                    ddSite.Items.Add(newitem);
                }
            }
        }
    }
    /// <summary>
    /// Same refill and reset to the blank entry as ddComp_ValueChanged, with the null check and the
    /// match folded into one condition.
    /// </summary>
    protected void ddSite_AutoChanged(object sender, Infragistics.Web.UI.ListControls.DropDownAutoCompleteStartEventArgs e)
    {
        ddSite.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");

        DataSet ds1;
        ds1 = UserDA.GetCompanies();
        if (ds1 != null && ds1.Tables[0].Rows.Count > 0)
        {
            bool stf = false;

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                if (ddComp.SelectedItem != null && ddComp.SelectedItem.ToString().Equals(dr["sys_company_id"].ToString()))
                {
                    stf = true;
                    break;
                }
            }

            if (stf == true)
            {
                DataSet cds;
                cds = UserDA.GetSitesOnly(ddComp.SelectedItem.ToString());
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
                ddSite.Items.Add(newitem);

                foreach (DataRow dr in cds.Tables[0].Rows)
                {
                    newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
                    ddSite.Items.Add(newitem);
                }

                ddSite.SelectedValue = "0";
            }
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
       // Company level needs both a company and a site picked, while site-only needs just the
       // site. If either is missing, the click does nothing and shows no message.
       if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            if (ddComp.SelectedItem != null && ddSite.SelectedItem != null && ddComp.SelectedItem.ToString() != "" && ddSite.SelectedItem.ToString() != "")
            {
                // Text of the selected items is passed, which equals the ids because each item's
                // text and value are the same id.
                UserDA.UpdateSite(ddComp.SelectedItem.ToString(), ddSite.SelectedItem.ToString());

                // Called after UpdateSite in both branches and before the navigation script is
                // registered.
                UserDA.UpdateSelectedVal();

                ClientScript.RegisterStartupScript(GetType(), "Javascript", "javascript:Navigate('');", true);
                // Set only after the update calls return; if they throw, the flag stays empty.
                Session["Action"] = "Action";
            }
        }
        else
        {
            if (ddSite.SelectedItem != null && ddSite.SelectedItem.ToString() != "")
            {
                UserDA.UpdateSite(ddSite.SelectedItem.ToString());

                UserDA.UpdateSelectedVal();

                ClientScript.RegisterStartupScript(GetType(), "Javascript", "javascript:Navigate('');", true);
                Session["Action"] = "Action";
            }
        }

    }

    /// <summary>
    /// Cancel skips UpdateSite but still calls UpdateSelectedVal and sets the same Action flag as a
    /// save.
    /// </summary>
    protected void imgCancel_Click(object sender, ImageClickEventArgs e)
    {
        Session["Action"] = "Action";
        UserDA.UpdateSelectedVal();

        ClientScript.RegisterStartupScript(GetType(), "Javascript", "javascript:Navigate('');", true);
    }
 }
