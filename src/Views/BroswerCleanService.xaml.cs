/*
 * Code-behind for the browser-cleaning page view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace PCOptimizer.Views
{
    /// <summary>
    /// broswercleanservice.xaml 的交互逻辑
    /// </summary>
    public partial class BroswerCleanService : UserControl
    {
        public BroswerCleanService()
        {
            InitializeComponent();
        }
    }
}
