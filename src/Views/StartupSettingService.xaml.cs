/*
 * Startup-items view that passes check box events to its data context, which must be a
 * StartupSettingViewModel or the casts throw.
 */
using PCOptimizer.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PCOptimizer.Views
{
    /// <summary>
    /// startupsettingservice.xaml 的交互逻辑
    /// </summary>
    public partial class StartupSettingService : UserControl
    {
        public StartupSettingService()
        {
            InitializeComponent();          
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ((StartupSettingViewModel)DataContext).UpdateIsAllSelected();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ((StartupSettingViewModel)DataContext).IsAllSelected = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked, the indeterminate state, counts as unchecked.
            if (sender is CheckBox checkBox)
            {
                ((StartupSettingViewModel)DataContext).SelectAll(checkBox.IsChecked.HasValue && checkBox.IsChecked.Value);
            }
         

            // Regenerates the list's items so the rows show the selection that SelectAll applied.
            StartupListBox.Items.Refresh();
        }
    }
}
