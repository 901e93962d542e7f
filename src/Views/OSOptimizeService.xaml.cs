/*
 * Code-behind for the system optimization view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PCOptimizer.Views
{
    /// <summary>
    /// osoptimizeservice.xaml 的交互逻辑
    /// </summary>
    public partial class OSOptimizeService : UserControl
    {
        public OSOptimizeService()
        {
            InitializeComponent();
        }
    }
}
