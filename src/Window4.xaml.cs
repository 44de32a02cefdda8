/*
 * Code-behind for a window that only loads its XAML layout.
 */
using System.Windows;

namespace freqset
{
    /// <summary>
    /// Window4.xaml 的交互逻辑
    /// </summary>
    public partial class Window4 : Window
    {
        public Window4()
        {
            InitializeComponent();
        }
    }
}
