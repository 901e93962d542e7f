/*
 * Modal confirmation window whose XAML binds to its own Message property; the confirm and cancel
 * handlers set DialogResult to true or false, which ShowDialog returns to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCOptimizer
{
    public partial class MessageWindow : Window
    {
        public string Message { get; set; } = "";

        public MessageWindow()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
