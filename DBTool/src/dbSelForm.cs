/*
 * Lets the user pick a SQL Server. Clicking the combo box fills it by enumerating servers on the
 * network, and Select stores the combo text in strSelServer and closes the form for the caller to
 * read.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.Sql;


namespace DBTool
{
    public partial class dbSelForm : Form
    {
        public dbSelForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays empty unless Select is clicked.
        /// </summary>
        public string strSelServer = "";

        private void dbSelForm_Load(object sender, EventArgs e)
        {

        }

        private DataTable GetSqlInstance()
        {
            return SqlDataSourceEnumerator.Instance.GetDataSources();
        }

        private void cbServerList_MouseClick(object sender, MouseEventArgs e)
        {
            // If the enumeration found nothing, the list stays empty and the next click searches
            // again.
            if (cbServerList.Items.Count > 0) 
                return;/* already list servers*/

            lbMsg.Text = "Looking for available servers...     Please wait.";
            // Repaints now, since the enumeration below blocks the UI thread.
            lbMsg.Update();

            Cursor.Current = Cursors.WaitCursor;
            DataTable srvTable=GetSqlInstance();
            Cursor.Current = Cursors.Arrow;

            if(srvTable== null)
                return;

            foreach (DataRow row in srvTable.Rows)
            {
                string svrname = row["servername"].ToString();

                // For example, DB1 with instance SQLEXPRESS becomes DB1\SQLEXPRESS, while a
                // default instance stays DB1.
                if (row["instancename"].ToString() != "")
                    svrname = svrname+"\\"+row["instancename"].ToString();

                cbServerList.Items.Add(svrname);//for each server,if there has instancename, then( \ + instancename)
            }

            lbMsg.Text = "";
        }

        private void btnSelServer_Click(object sender, EventArgs e)
        {
            strSelServer = cbServerList.Text;
            this.Close();
        }
    }
}
