/*
 * Wraps a PageControl and a page-size drop-down as one user control. Most properties pass straight
 * through to PageControl, reading and writing its state. Page_Load fills the drop-down either from
 * PageSize or from a subscriber max-row setting chosen by session flags, then clears those flags.
 * A changed size is raised through OnPageSizeChange together with ControlAttribute, and paging
 * commands are relayed through OnPageChange.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Brironix.HelpDesk;

public partial class CustomPager : System.Web.UI.UserControl
{
    /// <summary>
    /// When true, which is the default, Page_Load copies PageSize into the drop-down and the
    /// session-driven sizes are ignored.
    /// </summary>
    private bool ispageSizeSetOnLoad = true;
    /// <summary>
    /// Passed back with every OnPageSizeChange, so one handler can tell several pagers apart.
    /// </summary>
    private string controlAttribute;

    public bool IspageSizeSetOnLoad
    {
        get
        {
            return (ispageSizeSetOnLoad);
        }
        set
        {
            this.ispageSizeSetOnLoad = value;
        }
    }

    public int NumbersofPages
    {
        get
        {
            return PageControl.NumbersofPages;
        }
    }
    public string ControlAttribute
    {
        get { return this.controlAttribute; }
        set { this.controlAttribute = value; }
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
    /// <summary>
    /// Held as a double, matching the type PageControl uses for ItemCount.
    /// </summary>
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

    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            // If pageSize is For subscribers set based on Subscriber records display
            // Other wise set based on Analyst Display

            int pageSize = 0;
            // Session flags choose which stored maximum applies; if neither flag matches, pageSize
            // stays 0 and the session branch below is skipped.
            if (Session["EuserMaxRow"] == "EuserMaxRow")
            {
                   // A non-numeric setting throws here, and the empty catch then skips everything
                   // after it, including clearing the flags.
                   pageSize = Convert.ToInt32(SysDA.GetSettingValue("eusermaxrows", Application));
            }
            else if (Session["EsiteMaxRow"] == "EsiteMaxRow")
            {
                pageSize = Convert.ToInt32(SysDA.GetSettingValue("esitemaxrows", Application));
            }
                       
            if(this.ispageSizeSetOnLoad == true)
            {
                this.ddlPageSize.SelectedValue = PageSize.ToString();
            }
            else if (pageSize > 0 && ddlPageSize.SelectedIndex < 1)
            {
                this.ddlPageSize.SelectedValue = pageSize.ToString();
                if (this.ddlPageSize.SelectedValue != null && OnPageSizeChange != null)
                {
                    int pSize = Convert.ToInt32(this.ddlPageSize.SelectedValue);
                    // A selected value of 0 or less falls back to the current PageSize; for
                    // example, "0" with PageSize 25 reports 25.
                    OnPageSizeChange((pSize > 0) ? pSize : this.PageSize, this.ControlAttribute);
                }
            }
            // Clearing the flags means a later load without them sets no subscriber size.
            Session["EuserMaxRow"] = "";
            Session["EsiteMaxRow"] = "";           
        }
        catch (Exception)
        {

        }
    }

    public delegate void PageChange(object sender, CommandEventArgs e);
    public event PageChange OnPageChange;

    public delegate void PageSizeChange(int pageSize, string controlAttribute);
    public event PageSizeChange OnPageSizeChange;

    /// <summary>
    /// Same fallback as on load: a non-positive selection reports the current PageSize instead.
    /// </summary>
    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (OnPageSizeChange != null)
        {
            if (this.ddlPageSize.SelectedValue != null && OnPageSizeChange != null)
            {
                int pageSize = Convert.ToInt32(this.ddlPageSize.SelectedValue);
                OnPageSizeChange((pageSize > 0) ? pageSize : this.PageSize, this.ControlAttribute);
            }
        }
    }
    /// <summary>
    /// Relays PageControl's command with this control as sender; nothing happens if no handler is
    /// attached.
    /// </summary>
    protected void PageControl_Command(object sender, CommandEventArgs e)
    {
        if (OnPageChange != null)
            OnPageChange(this, e);
    }
    }
