/*
 * Window with no logic beyond loading its XAML; its close button sets DialogResult to false, so
 * ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCOptimizer
{
    public partial class ScanQrCodeWindow : Window
    {


        public ScanQrCodeWindow()
        {
            InitializeComponent();
        }



        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            this.Close();
        }
    }
}
