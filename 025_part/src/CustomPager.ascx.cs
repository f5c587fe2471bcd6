/*
 * Wraps the inner PageControl pager, forwards its settings, and adds a page-size dropdown. On load
 * it reads a one-shot session flag set by the caller to choose an admin row-count setting. It
 * applies that setting to the dropdown, raises OnPageSizeChange, and then clears the flags.
 * Dropdown changes and pager commands are re-published as OnPageSizeChange and OnPageChange.
 * ControlAttribute is passed back with size changes so a host page can tell which pager fired.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class CustomPager : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Stays 0 when neither flag is set, which skips the admin-default branch below.
            int iAdminSetRow = 0;
            //--------- Get the param value according to caller -------------------               
            if (Session["EuserMaxRow"] == "EuserMaxRow")
                iAdminSetRow = Convert.ToInt32(SysDA.GetSettingValue("eusermaxrows", Application));
            else if (Session["EsiteMaxRow"] == "EsiteMaxRow")
                iAdminSetRow = Convert.ToInt32(SysDA.GetSettingValue("esitemaxrows", Application));
            //---------------------------------------------------------------------
            
            //check for reload of the page. If reloaded, get current pagesize and set else default to approp value depending on admin setting
            if (this.ispageSizeSetOnLoad == true)
            {
                // ispageSizeSetOnLoad starts as true, so the dropdown only mirrors the pager's
                // current size unless the host sets IspageSizeSetOnLoad to false. In that case the
                // admin default below is considered.
                this.ddlPageSize.SelectedValue = this.PageSize.ToString();
            }
            //got some value as setting and there is no selection.
            else if (iAdminSetRow > 0 && this.ddlPageSize.SelectedIndex < 1)
            {
                // Runs only when nothing past the first item is selected. For example, an
                // eusermaxrows setting of 25 selects the "25" entry. A value not among the items
                // throws, and the catch below ends the load silently.
                this.ddlPageSize.SelectedValue = iAdminSetRow.ToString();
                if(this.ddlPageSize.SelectedValue!=null && OnPageSizeChange!=null)
                {
                    int newSize = Convert.ToInt32(this.ddlPageSize.SelectedValue);
                    // A zero or negative value makes subscribers receive the pager's current
                    // PageSize instead.
                    OnPageSizeChange((newSize>0)? newSize:this.PageSize ,this.ControlAttribute);
                }                
            }

            // Clearing both flags here limits the admin default to the load right after the caller
            // set them.
            Session["EuserMaxRow"] = "";
            Session["EsiteMaxRow"] = "";
        }
        catch (Exception) { }
    }

    private bool ispageSizeSetOnLoad = true;
    public bool IspageSizeSetOnLoad
    {
        get
        {
            return this.ispageSizeSetOnLoad;
        }
        set
        {
            this.ispageSizeSetOnLoad = value;
        }
    }

    /// <summary>
    /// These properties keep no state of their own; each one reads or writes the matching member of
    /// PageControl.
    /// </summary>
    public int NumbersofPages
    {
        get
        {
            return PageControl.NumbersofPages;
        }
    }

    public int CurrentIndex
    {
        get
        {
            return PageControl.CurrentIndex;
        }
        set
        {
            PageControl.CurrentIndex = value;
        }
    }

    /// <summary>
    /// The host sets this tag, and it is returned unchanged with every page-size change so one
    /// handler can serve several pagers.
    /// </summary>
    public string ControlAttribute
    {
        get;
        set;
    }

    public int PageSize
    {
        get
        {
            return PageControl.PageSize;
        }
        set
        {
            PageControl.PageSize = value;
        }
    }
    public bool GenerateFirstLastSection
    {
        get
        {
            return PageControl.GenerateFirstLastSection;
        }
        set
        {
            PageControl.GenerateFirstLastSection = value;
        }
    }
    public bool GeneratePagerInfoSection
    {
        get
        {
            return PageControl.GeneratePagerInfoSection;
        }
        set
        {
            PageControl.GeneratePagerInfoSection = value;
        }
    }
    public bool GenerateGoToSection
    {
        get
        {
            return PageControl.GenerateGoToSection;
        }
        set
        {
            PageControl.GenerateGoToSection = value;
        }
    }
    public double ItemCount
    {
        get
        {
            return PageControl.ItemCount;
        }
        set
        {
            PageControl.ItemCount = value;
        }
    }

    public int MinRowNumber
    {
        get
        {
            return PageControl.MinRowNumber;
        }
        set
        {
            PageControl.MinRowNumber = value;
        }
    }

    public int MaxRowNumber
    {
        get
        {
            return PageControl.MaxRowNumber;
        }
        set
        {
            PageControl.MaxRowNumber = value;
        }
    }

    public string RequestClass
    {
        get
        {
            return PageControl.RequestClass;
        }
        set
        {
            PageControl.RequestClass = value;
        }
    }

    public delegate void PageChange(object sender, CommandEventArgs e);
    public event PageChange OnPageChange;

    /// <summary>
    /// Carries the new row count and the host's ControlAttribute tag.
    /// </summary>
    public delegate void PageSizeChange(int pageSize, string controlAttribute);
    public event PageSizeChange OnPageSizeChange;


    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (OnPageSizeChange != null && ddlPageSize.SelectedValue != null && OnPageSizeChange != null)
        {
            int newSize = Convert.ToInt32(this.ddlPageSize.SelectedValue);
            // The same rule as on load applies: a zero or negative selection reports the current
            // PageSize.
            OnPageSizeChange((newSize > 0) ? newSize : this.PageSize, this.ControlAttribute);
        }
    }

    /// <summary>
    /// Re-raises the pager's command with this user control as the sender, passing the command
    /// arguments through unchanged.
    /// </summary>
    protected void PageControl_Command(object sender, CommandEventArgs e)
    {
        if (OnPageChange != null)
        {
            OnPageChange(this, e);
        }
    }
}
