/*
 * Loads application-wide settings into HttpApplicationState and derives two static connection
 * strings from them. LoadGlobalFrmXML copies every "app"-prefixed child element of config.xml into
 * application state. LoadConnectionStr then builds DataCommon.ConnectionString and
 * AssetDA.ConnectionString from those keys. LoadGlobalFrmDB and LoadDBVersion open connections
 * with DataCommon.ConnectionString, so they must run after LoadConnectionStr has set it.
 * LoadGlobalFrmDB copies the setting table into application state and rebuilds
 * AssetDA.ConnectionString from the values it has just loaded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Hosting;
using Microsoft.Win32;
using System.Xml;
using System.Text;
using System.Data.SqlClient;

public class AppDA
{
	public AppDA()
	{
	}

    /// <summary>
    /// Each setting row becomes an application key named by sys_setting_name, holding
    /// sys_setting_value as a string. It overwrites any key of the same name, including keys read
    /// from XML. The method always returns true, and any failure comes out as an exception.
    /// </summary>
    public bool LoadGlobalFrmDB( HttpApplicationState app )
    {
        DataSet ds;
        
       using( SqlConnection conn = new SqlConnection( DataCommon.ConnectionString ) )
       {
            SqlDataAdapter da = new SqlDataAdapter();
            ds = new DataSet();

            da.SelectCommand = new SqlCommand( "select * from [setting];", conn );

            da.Fill( ds );
            DataRow dr;
            for( int i = 0; i < ds.Tables[0].Rows.Count; i++ )
            {
                dr = ds.Tables[0].Rows[i];
                app[dr["sys_setting_name"].ToString()] = dr["sys_setting_value"].ToString();
            }
        }

        //load AWSQL
        StringBuilder strBuild = new StringBuilder();
        // The string is rebuilt here because the setting table may supply appawdbpath, appawdbname
        // and credentials that differ from the ones in config.xml.
        strBuild.Append("Data Source=");
        strBuild.Append(app["appawdbpath"]);
        strBuild.Append(";Initial Catalog=");
        strBuild.Append(app["appawdbname"]);

        //parameter sqlpass is empty use SSPI
        if (app["appawsqluser"].ToString().Length == 0)
        {
            strBuild.Append(";integrated security=SSPI");
        }
        else
        {
            strBuild.Append(";uid=");
            strBuild.Append(app["appawsqluser"]);
            strBuild.Append(";pwd=");
            strBuild.Append(app["appawsqlpwd"]);
        }

        AssetDA.ConnectionString = strBuild.ToString();

        return true;
    }

    public void LoadGlobalFrmXML( HttpApplicationState app )
    {
        string strConfigPath = HostingEnvironment.MapPath( DataCommon.DataFolder + "ConfigXML/config.xml" );

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load( strConfigPath );

        //settings node
        foreach( XmlNode ele in xmlDoc.DocumentElement.ChildNodes )
        {
            // Only element nodes whose names start with "app", in any letter case, are copied, so
            // comments and other elements are skipped. The element's InnerText becomes the value
            // stored under its exact name.
            if( ele.NodeType != XmlNodeType.Element || ele.Name.Substring( 0, 3 ).ToLower() != "app" )
                continue;

            app[ele.Name] = ele.InnerText;
        }
    }

    public void LoadConnectionStr( HttpApplicationState app )
    {
        //load connection string
        StringBuilder strBuild = new StringBuilder();
        strBuild.Append( "Data Source=" );
        strBuild.Append( app["appodbc"] );
        strBuild.Append( ";Initial Catalog=" );
        strBuild.Append( app["appdb"] );
        // For example, appodbc "srv", appdb "main" and an appdbuid that is blank after trimming
        // give "Data Source=srv;Initial Catalog=main;integrated security=SSPI". Otherwise uid and
        // pwd are appended from appdbuid and appdbpwd.
        if( app["appdbuid"].ToString().Trim().Length == 0 )
        {
            strBuild.Append( ";integrated security=SSPI" );
        }
        else
        {
            strBuild.Append( ";uid=" );
            strBuild.Append( app["appdbuid"] );
            strBuild.Append( ";pwd=" );
            strBuild.Append( app["appdbpwd"] );
        }
        DataCommon.ConnectionString = strBuild.ToString();

        //load aw sql connection string
        strBuild = new StringBuilder();
        strBuild.Append("Data Source=");
        strBuild.Append(app["appawdbpath"]);
        strBuild.Append(";Initial Catalog=");
        strBuild.Append(app["appawdbname"]);
        // AssetDA.ConnectionString is set only when appawsqluser exists in application state. If
        // it is absent, the partly built string is discarded and the previous value stays.
        if (app["appawsqluser"] != null)
        {
            if (app["appawsqluser"].ToString().Trim().Length == 0)
            {
                strBuild.Append(";integrated security=SSPI");
            }
            else
            {
                strBuild.Append(";uid=");
                strBuild.Append(app["appawsqluser"]);
                strBuild.Append(";pwd=");
                strBuild.Append(app["appawsqlpwd"]);
            }

            AssetDA.ConnectionString = strBuild.ToString();
        }
    }

    public void LoadDBVersion(HttpApplicationState app)
    {
        using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
        {
            SqlDataAdapter da = new SqlDataAdapter();
            DataSet ds = new DataSet();

            da.SelectCommand = new SqlCommand("SELECT SERVERPROPERTY('edition') as strVersion", conn);

            da.Fill(ds);
            // Defaults to false and becomes true only when some row's first column equals "Desktop
            // Engine" exactly.
            app["msde"] = false;
            foreach (DataRow dr in ds.Tables[0].Rows) 
            {
                if (dr[0].ToString()=="Desktop Engine")
                {
                    app["msde"] = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the setting table through LayUtilDA without touching application state.
    /// </summary>
    public static DataTable GetGlobalValue()
    {
        return LayUtilDA.GetDTSQL( "SELECT * FROM [setting]" );
    }
}
