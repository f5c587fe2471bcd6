/*
 * Shows each analyst group's unassigned and assigned counts of requests, problems and changes in
 * one of two grids. On every request the login check runs first. On the first request InitMyCtrl
 * picks the grid from the "apprpclevel" setting and titles its columns. UpdateList then loads the
 * queue rows, drops disabled groups whose counts are all zero, and binds the grid that was made
 * visible. The Get…Url methods turn a group name into a link to the request, problem or change
 * list page.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class UserGrpQue : System.Web.UI.Page
{

    /// <summary>
    /// Holds the queue rows from the latest UpdateList call; it is refilled on every request.
    /// </summary>
    public DataSet ds;

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called ahead of any data access, on postbacks as well as the first request.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Grid choice and header texts are set only on the first request; UpdateList repeats
            // the same setting check, so it binds whichever grid was made visible here.
            InitMyCtrl();
        }

        // Runs on every request, postbacks included, so the counts are reloaded each time.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // Only the exact string "true" selects dgGrpRPC; any other value, null included, selects
        // dgGrpReq.
        String strLevel = SysDA.GetSettingValue("apprpclevel", Application);
        if (strLevel == "true")
        {
            dgGrpReq.Visible = false;
            dgGrpRPC.Visible = true;
            // With apprequestterm "Ticket", columns 1 and 2 read "Unassigned Tickets" and
            // "Assigned Tickets".
            dgGrpRPC.Columns[1].Header.Text = "Unassigned " + Application["apprequestterm"] + "s";
            dgGrpRPC.Columns[2].Header.Text = "Assigned " + Application["apprequestterm"] + "s";
        }
        else
        {
            dgGrpRPC.Visible = false;
            dgGrpReq.Visible = true;
            dgGrpReq.Columns[1].Header.Text = "Unassigned " + Application["apprequestterm"] + "s";
            dgGrpReq.Columns[2].Header.Text = "Assigned " + Application["apprequestterm"] + "s";
        }

        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// The handlers are attached in OnInit so they are in place before Page_Load binds either grid.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        //problem 55233 on 12.2012
        dgGrpRPC.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        dgGrpReq.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    #endregion

    /// <summary>
    /// Serves both grids and runs once per bound row, reapplying the form font each time, so its
    /// cost grows with the row count.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        // Only Rows[0] of the user's record is read, so that record must have at least one row.
        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            
            dgGrpRPC.ClearDataSource();
            // A flag of "1" passes the current user to the queue query; any other value uses the
            // overload without a user.
            if (dsUser.Tables[0].Rows[0]["sys_requestclassrestrict"].ToString() == "1")
            {
                ds = RequestDA.GetGrpQue(Session["User"].ToString());
            }
            else
            {
                ds = RequestDA.GetGrpQue();
            }

            RemoveDisableEmptyGroup(ds);

            // On an empty result the grid stays cleared by the ClearDataSource call above.
            if (ds == null || ds.Tables.Count <= 0) return;
            dgGrpRPC.DataSource = ds;
            dgGrpRPC.DataBind();

        }
        else
        {
            
            dgGrpReq.ClearDataSource();
            if (dsUser.Tables[0].Rows[0]["sys_requestclassrestrict"].ToString() == "1")
            {
                ds = RequestDA.GetGrpQue(Session["User"].ToString());
            }
            else
            {
                ds = RequestDA.GetGrpQue();
            }

            RemoveDisableEmptyGroup(ds);

            if (ds == null || ds.Tables.Count <= 0) return;
            dgGrpReq.DataSource = ds;
            dgGrpReq.DataBind();

        }
        
    }

    /// <summary>
    /// Remove Disabled group has no data
    /// </summary>
    /// <param name="ds"></param>
    private void RemoveDisableEmptyGroup(DataSet ds)
    {
        // The loop walks a copy because removing rows from the Rows collection being enumerated
        // would throw; matching rows are then looked up and removed in the original ds.
        DataSet dsNew = ds.Copy();
        if (dsNew != null && dsNew.Tables.Count > 0 && dsNew.Tables[0].Rows.Count > 0)
        {
            int UnAssgnReq;
            int AssgnReq;
            int UnAssgnProblem;
            int AssgnProblem;
            int UnAssgnChg;
            int AssgnChg;
            DataSet dsGrp;
            DataRow[] rows;
            foreach (DataRow row in dsNew.Tables[0].Rows)
            {
                UnAssgnReq = Convert.ToInt32(row["UnAssgnReq"]);
                AssgnReq = Convert.ToInt32(row["AssgnReq"]);
                UnAssgnProblem = Convert.ToInt32(row["UnAssgnProblem"]);
                AssgnProblem = Convert.ToInt32(row["AssgnProblem"]);
                UnAssgnChg = Convert.ToInt32(row["UnAssgnChg"]);
                AssgnChg = Convert.ToInt32(row["AssgnChg"]);
                // Only groups with all six counts at zero are candidates, so a disabled group with
                // any open item stays listed.
                if (UnAssgnReq.Equals(0) && AssgnReq.Equals(0) && UnAssgnProblem.Equals(0) && AssgnProblem.Equals(0) && UnAssgnChg.Equals(0) && AssgnChg.Equals(0))
                {
                    dsGrp = UserDA.GetGrpSetting(Convert.ToString(row["sys_analgroup"]));
                    // A group is removed only when a settings row exists and its sys_disabled is
                    // "1"; groups with no settings row are kept.
                    if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0 && Convert.ToString(dsGrp.Tables[0].Rows[0]["sys_disabled"]) == "1")
                    {
                        // Single quotes are doubled for the Select filter, e.g. O'Neil becomes
                        // 'O''Neil'.
                        rows = ds.Tables[0].Select(" sys_analgroup = '" + Convert.ToString(row["sys_analgroup"]).Replace("'", "''") + "'");
                        if (rows != null && rows.Count() > 0)
                        {
                            // Only the first match is removed, so a duplicated group name leaves
                            // its other rows in place.
                            ds.Tables[0].Rows.Remove(rows[0]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The '&amp;' is sent as %26 so it does not start a new query parameter, e.g. "R&amp;D" gives
    /// analgroup=R%26D. "No Group" becomes an empty analgroup, and other characters pass through
    /// unchanged. The five methods below use the same steps and differ only in the target page and
    /// the unassgn value.
    /// </summary>
    public string GetUnAssgnReqUrl(object obj)
    {
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserRequest.aspx?groupque=true&unassgn=true&analgroup=" + analGrp;

    }
    /// <summary>
    /// Same as GetUnAssgnReqUrl but with unassgn=false.
    /// </summary>
    public string GetAssgnReqUrl(object obj)
    {
        //problem 54979 on 12.2012,problem 62288
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserRequest.aspx?groupque=true&unassgn=false&analgroup=" + analGrp;

    }

    /// <summary>
    /// Targets UserProblem.aspx with unassgn=true.
    /// </summary>
    public string GetUnAssgnProblemUrl(object obj)
    {
        //problem 54979 on 12.2012
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserProblem.aspx?groupque=true&unassgn=true&analgroup=" + analGrp;

    }
    /// <summary>
    /// Targets UserProblem.aspx with unassgn=false.
    /// </summary>
    public string GetAssgnProblemUrl(object obj)
    {
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserProblem.aspx?groupque=true&unassgn=false&analgroup=" + analGrp;

    }

    /// <summary>
    /// Targets UserChange.aspx with unassgn=true.
    /// </summary>
    public string GetUnAssgnChgUrl(object obj)
    {
        //problem 54979 on 12.2012
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserChange.aspx?groupque=true&unassgn=true&analgroup=" + analGrp;

    }
    /// <summary>
    /// Targets UserChange.aspx with unassgn=false.
    /// </summary>
    public string GetAssgnChgUrl(object obj)
    {
        //problem 54979 on 12.2012
        string analGrp = obj.ToString();
        if (analGrp.Contains('&'))
        {
            analGrp = analGrp.Replace("&", "%26");
        }
        if (analGrp == "No Group")
        {
            analGrp = "";
        }
        return "UserChange.aspx?groupque=true&unassgn=false&analgroup=" + analGrp;

    }
}
