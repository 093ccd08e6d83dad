using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Base form of the program's dialogs: a help topic and the name under which the window
    /// placement is kept.
    /// </summary>
    public class BaseDialog : Form
    {
        private int helpId;

        /// <summary>
        /// Help topic of the dialog; F1 and the help button open it.
        /// </summary>
        [DefaultValue(0)]
        public int HelpId
        {
            get { return helpId; }
            set
            {
                helpId = value;
                ReaderContext.Instance.SetHelpKeyword(this, value);
            }
        }

        /// <summary>
        /// Element name of the dialog in the window state file (PersistWindowState).
        /// </summary>
        [DefaultValue(null)]
        public string WindosStateName { get; set; }

        /// <summary>
        /// ShowDialog for a dialog after which the reader types on, called on the reader's thread.
        /// The modal loop runs on the UI thread, that of the program's first form (the tray), and
        /// the reader waits for its result: Mono's X driver froze the whole program when a text
        /// box scrolled in a form of a second thread. The window manager gives the focus back to
        /// the window the slip is typed into only after the dialog has gone, so it returns 300 ms
        /// later; typed at once, the first character is lost.
        /// </summary>
        public DialogResult ShowDialogBeforeTyping()
        {
            Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            DialogResult result = main != null && main.InvokeRequired ? (DialogResult)main.Invoke(new Func<DialogResult>(ShowDialog)) : ShowDialog();
            Thread.Sleep(300);
            return result;
        }
    }
}
