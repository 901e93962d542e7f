/*
 * Code-behind for the system cleanup view, doing nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace PCOptimizer.Views
{
    /// <summary>
    /// systemcleanup.xaml 的交互逻辑
    /// </summary>
    public partial class SystemCleanup : UserControl
    {
        public SystemCleanup()
        {
            InitializeComponent();
        }
    }
}
