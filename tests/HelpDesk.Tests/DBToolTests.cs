/*
 * Types a server into the selection form's private combo box, clicks its private select button,
 * and checks that the form returns that server and ends up disposed.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>The database tool's window: the server named in the box is what Select returns.</summary>
public class DBToolTests
{
    [Fact]
    public void Select_takes_the_named_server_and_closes()
    {
        DBTool.dbSelForm form = new DBTool.dbSelForm();
        form.Show();
        Control(form, "cbServerList").Text = "127.0.0.1,14330";

        ((Button)Control(form, "btnSelServer")).PerformClick();

        Assert.Equal("127.0.0.1,14330", form.strSelServer);
        Assert.True(form.IsDisposed);
    }

    private static Control Control(Form form, string name)
    {
        // Reads a private field by name, so renaming a control makes GetField return null and
        // GetValue throw.
        return (Control)typeof(DBTool.dbSelForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }
}
