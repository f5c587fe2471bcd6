using System;
using System.Windows.Forms;

namespace DBTool
{
    static class Program
    {
        /// <summary>
        /// Opens the server selection window and prints the chosen server when it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            dbSelForm form = new dbSelForm();
            Application.Run(form);
            Console.WriteLine(form.strSelServer);
        }
    }
}
