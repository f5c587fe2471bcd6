// Design-time message box of the controls (shown only while a designer hosts a control): the shared
// enums map onto the Windows Forms message box.
using System;

namespace Infragistics.WebUI.Shared
{
    public enum MessageBoxButtons { OK, YesNo }

    public enum MessageBoxIcon { Error, Exclamation }

    public enum DialogResult { None, OK, Cancel, Yes, No }

    /// <summary>
    /// Shows a modal Windows Forms box and waits until it is closed.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// Any buttons value but YesNo shows OK, and any icon but Error shows Exclamation.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            System.Windows.Forms.DialogResult r = System.Windows.Forms.MessageBox.Show(text, caption,
                buttons == MessageBoxButtons.YesNo ? System.Windows.Forms.MessageBoxButtons.YesNo : System.Windows.Forms.MessageBoxButtons.OK,
                icon == MessageBoxIcon.Error ? System.Windows.Forms.MessageBoxIcon.Error : System.Windows.Forms.MessageBoxIcon.Exclamation);
            // Each Windows Forms result that has a counterpart of the same name maps to it.
            switch (r)
            {
                case System.Windows.Forms.DialogResult.OK: return DialogResult.OK;
                case System.Windows.Forms.DialogResult.Cancel: return DialogResult.Cancel;
                case System.Windows.Forms.DialogResult.Yes: return DialogResult.Yes;
                case System.Windows.Forms.DialogResult.No: return DialogResult.No;
            }
            // Results without a counterpart come back as None.
            return DialogResult.None;
        }
    }
}
