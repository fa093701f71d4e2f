/*
 * Passes every argument unchanged to the Windows Forms message box, which blocks until it is
 * closed, and returns the button the user chose.
 */
using System.Windows.Forms;

namespace Telbeno.Zalsatia.Common
{
    public static class MessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }
    }
}
