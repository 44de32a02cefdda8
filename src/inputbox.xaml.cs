/*
 * Reusable modal prompt: the caller sets messageinfo and defaultval before showing it and reads
 * val afterwards. OK stores the typed text, while Cancel or closing stores null, and in every case
 * the window only hides.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace freqset
{
    /// <summary>
    /// 输入对话框：取消时 val 为 null，窗口只隐藏，可再次 ShowDialog()
    /// </summary>
    public partial class inputbox : Window
    {
        public string messageinfo;
        public string defaultval;
        public string val;

        public inputbox()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            message.Text = messageinfo;
            inputval.Text = defaultval;
            inputval.Focus();
            inputval.SelectAll();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            val = inputval.Text;
            Hide();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            val = null;
            Hide();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            val = null;
            // Cancelling the close keeps this instance usable for another ShowDialog, so the
            // title-bar close button acts like Cancel.
            e.Cancel = true;
            Hide();
        }
    }
}
