/*
 * Membership price list window with a close button that makes ShowDialog return false and an
 * invoice link that opens a fixed web address through the shell's default handler.
 */
using PCOptimizer.Converters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PCOptimizer
{
    public partial class VipPriceListWindow : Window
    {
        public VipPriceListWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            this.Close();
        }

        private void Invoice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string url = "https://ykf-weixin01.7moor.com/wapchat.html?accessId=YOUR_ACCESS_ID&fromUrl=http://fpsq&urlTitle=发票申请&language=ZHCN&otherParams={\"agent\":\"8001\",\"peerId\":\"YOUR_PEER_ID\"}";

            try
            {
                // UseShellExecute lets Windows choose the registered handler for the address; any
                // failure is shown with the exception message.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show($"无法打开链接：{ex.Message}");
            }
        }
    }
}
