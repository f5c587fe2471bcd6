namespace CyleLia
{
    using Association;
    using HB.PriteTix.DataAccess;
    using HB.PriteTix.Utility;
    using System;
    using System.Data;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;

    public partial class HBThread
    {
        private string AccessTokenStr = "";

        private void ReceiveEmailWebDav()
        {
            System.Net.ICredentials credentials = new System.Net.NetworkCredential("USERNAME", "PASSWORD");

            Independentsoft.Webdav.Exchange.Resource resource = new Independentsoft.Webdav.Exchange.Resource(new Independentsoft.Webdav.Exchange.WebdavSession(credentials) { UserMailbox = "https://owa.mailhost.example/exchange/user@mailhost.example" });
            Independentsoft.Webdav.Exchange.Mailbox mailBox = resource.Mailbox;

            Independentsoft.Webdav.Exchange.PropertyName[] propertyNames = new Independentsoft.Webdav.Exchange.PropertyName[] { Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass };
            Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(propertyNames);

            Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(mailBox.Inbox);

            Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();
            Independentsoft.Webdav.Exchange.Sql.Condition condition = new Independentsoft.Webdav.Exchange.Sql.Condition(Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Eq, Independentsoft.Webdav.Exchange.ContentClassType.Message);
            
            where.Add(condition);
            
            Independentsoft.Webdav.Exchange.Sql.SqlQuery sqlQuery = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);
            // Only the content class is requested, so each record carries its address and the
            // message itself is fetched by that address below.
            Independentsoft.Webdav.Exchange.SearchResult result = new Independentsoft.Webdav.Exchange.SearchResult(resource.Search(sqlQuery), propertyNames);

            // Index i numbers the saved files, so message files follow the order of the search
            // results.
            for (int i = 0; i < result.Record.Length; i++)
            {
                string address = result.Record[i].Address;
                Console.WriteLine("messageUrl=" + address);
                // FileMode.CreateNew throws IOException if the file already exists, so a second
                // run over the same inbox fails at message0.eml unless the temp folder is cleared
                // first.
                FileStream fileStream = new FileStream(@"c:\temp\message" + i + ".eml", FileMode.CreateNew);
                
                Stream inputStream = resource.GetInputStream(address);
                byte[] buffer = new byte[4096];

                int count = 0;
                // Read returns 0 only at end of stream; writing exactly count bytes keeps a short
                // final read from copying stale buffer bytes.
                while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, count);
                }

                fileStream.Close();
                inputStream.Close();

                Independentsoft.Webdav.Exchange.Attachment[] attachments = resource.GetAttachment(address);

                Independentsoft.Webdav.Exchange.ContentClass.Message message = resource.GetMessage(address);
                string body = message.Body;
                string htmlBody = message.HtmlBody;

                for (int j = 0; j < attachments.Length; j++)
                {
                    Independentsoft.Webdav.Exchange.Attachment file = attachments[j];

                    string fileUrl = attachments[j].Address;
                    string fileName = attachments[j].FileName;
                    if (fileName == null)
                    {
                        // When the server gives no file name, the last segment of the attachment
                        // URL is used; with no slash, LastIndexOf returns -1 and the whole URL is
                        // taken.
                        fileName = fileUrl.Substring(fileUrl.LastIndexOf("/") + 1);
                    }
                    // Path.GetFileName strips any directory part, so a name like "a/b.txt" is
                    // written as "b.txt" directly under c:\temp.
                    fileName = Path.GetFileName(fileName);
                    // Attachments from different messages share c:\temp, so two attachments with
                    // the same name make CreateNew throw on the second.
                    fileStream = new FileStream(@"c:\temp\" + fileName, FileMode.CreateNew);

                    inputStream = resource.GetInputStream(attachments[j].Address);
                    buffer = new byte[2048];
                    count = 0;

                    while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, count);
                    }

                    fileStream.Close();
                    inputStream.Close();
                }
            }
        }

        private StringBuilder Results = new StringBuilder();


        private bool EmailNotExists = true;
        private string MailId = "";
        private string MessageId = "";
        private string MailFromName = "";
        private string MailEmail = "";
        private string MailStr = "";
        public string strAppRoot = "";

        private bool bEUserEmail = true;
        
    }
}
