/*
 * Supplies a template that fills its container with a single Label showing the message given to
 * the constructor.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class MyEmptyRowsTemplate : System.Web.UI.ITemplate
{
    private string strMsg;
    public MyEmptyRowsTemplate(string msg)
    {
        strMsg = msg;
    }
    public void InstantiateIn(Control container)
    {
        //创建一个Label对象
        Label c = new Label();
        c.Text = strMsg;
        // A fixed ID means the label can be found again through the container's FindControl.
        c.ID = "EmptyLabel";
        container.Controls.Add(c);
    }
}
