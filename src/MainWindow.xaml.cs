/*
 * Runs the main window. It builds its view model from App.StartupPage and lets the user drag the
 * window. It switches backgrounds and starts analysis of the selected page, and fades a dimming
 * mask in and out. It also opens the login and VIP purchase dialogs and the product-info and
 * customer-service pages. On load it refreshes the stored user from the server when a user ID
 * exists and writes the result back to the XML config, so App.UserConfig must already be loaded.
 */
using PCOptimizer.Models.ApiResponses;
using PCOptimizer.Services;
using PCOptimizer.Utils;
using PCOptimizer.ViewModels;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace PCOptimizer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindowViewModel viewModel;
        public MainWindow()
        {
            InitializeComponent();
            var app = (App)Application.Current;
            // StartupPage is read here, so it must be set on App before the window is constructed.
            viewModel = new MainWindowViewModel(app.StartupPage);
            DataContext = viewModel;

            this.MouseDown += MainWindow_MouseDown;
            // The async lambda lets loading continue without waiting for the server, and any
            // exception from getUserInfoAsync is raised on the dispatcher.
            this.Loaded += async (s, e) =>
            {
                await getUserInfoAsync();
            };
        }
        private void MainWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so it is called only when the left
            // button triggered the event and is still pressed.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Minimized_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Index 5 gets a light amber sidebar and a picture background anchored to the bottom
        /// right; every other index restores the blue-tinted colours.
        /// </summary>
        private void MyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 判断选中的项是否是 ListBoxItem
            if ((sender is ListBox listBox && listBox.SelectedIndex == 5))
            {
                SidebarStackPanel.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xEE, 0xCC));
                var imageBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/Assets/Icons/BackImage.png")),
                    Stretch = Stretch.UniformToFill, // 设置图片填充方式
                    AlignmentX = AlignmentX.Right,  // 水平方向右对齐
                    AlignmentY = AlignmentY.Bottom  // 垂直方向底部对齐
                };
                RightGrid.Background = imageBrush;
            }
            else
            {
                SidebarStackPanel.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xE0, 0xEB, 0xFF));
                RightGrid.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xF5, 0xF8, 0xFF));

                // A null index (sender is not a ListBox) and -1 (nothing selected) both fail the >
                // 0 test, and so does index 0, so those never trigger Analize from here.
                int? selectedIndex = (sender as ListBox)?.SelectedIndex;
                if (selectedIndex > 0)
                {
                    // Reaches the page's view model through the DataContext of the selected item's
                    // content; pages without a ViewModelBase DataContext are skipped.
                    if ((viewModel.SelectedItem?.Content as FrameworkElement)?.DataContext is ViewModelBase childViewModel)
                    {
                        childViewModel?.Analize();//加载数据
                    }
                }
            }
        }
        // 显示遮罩层的动画
        public void ShowMask()
        {
            // Made visible first, because a collapsed element would not show the fade-in.
            MaskLayer.Visibility = Visibility.Visible;
            AnimateMaskLayer(MaskLayer, true);
        }

        // 隐藏遮罩层的动画
        public void HideMask()
        {
            AnimateMaskLayer(MaskLayer, false);
        }

        private void AnimateMaskLayer(Border maskLayer, bool show)
        {
            // Fades between 0 and 0.1 opacity over 300 ms, so even when fully shown the mask only
            // lightly dims the window.
            var animation = new DoubleAnimation
            {
                From = show ? 0 : 0.1, // 从不显示到显示
                To = show ? 0.1 : 0,   // 目标透明度
                Duration = TimeSpan.FromMilliseconds(300) // 动画时长
            };

            // The layer is collapsed only after a fade-out has finished, so the fade stays visible
            // and the layer stops taking input afterwards.
            animation.Completed += (s, e) =>
            {
                if (!show)
                {
                    maskLayer.Visibility = Visibility.Collapsed; // 隐藏图层
                }
            };

            // From is explicit, so hiding during a fade-in jumps to 0.1 and then fades to 0.
            maskLayer.BeginAnimation(OpacityProperty, animation); // 开始动画

        }

        private void Login_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // User info is refreshed only when the login dialog returns true.
            if (LoginService.ShowDialog())
            {
                viewModel.RefreshUserInfo();
            }
        }

        private async void OpenVip_Click(object sender, RoutedEventArgs e)
        {
            // A null result ends the flow without showing the payment dialog.
            GoodsData goodsData = OpenVipService.ShowVipPriceDialog();
            if (goodsData == null)
            {
                return;
            }
            await OpenVipService.ShowVipPaymentDialog(goodsData);
        }

        private void VipDescription_Click(object sender, RoutedEventArgs e)
        {
            string url = "https://vendor.example/productinfo/3215853.html"; // 要打开的链接
            // UseShellExecute hands the URL to the shell, which opens it in the default browser;
            // without it, .NET tries to start the URL as an executable.
            try
            {
                // 使用默认浏览器打开链接
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                // Any failure to launch is reported in a message box instead of escaping the click
                // handler.
                MessageBox.Show("无法打开链接：" + ex.Message);
            }
        }

        private void CustomerService_Click(object sender, RoutedEventArgs e)
        {
            // 微信客服链接
            string weChatUrl = "https://ykf-weixin01.7moor.com/wapchat.html?accessId=YOUR_ACCESS_ID&fromUrl=http://zxkf&urlTitle=在线客服&language=ZHCN&otherParams={\"agent\":\"8001\",\"peerId\":\"YOUR_PEER_ID\"}";
            try
            {
                // 使用默认浏览器打开链接
                Process.Start(new ProcessStartInfo
                {
                    FileName = weChatUrl,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法打开链接：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns at once when no user ID is stored; a null server response leaves the config
        /// unchanged.
        /// </summary>
        internal async Task getUserInfoAsync()
        {
            if (string.IsNullOrEmpty(App.UserConfig.UserId))
            {
                return;
            }
            UserInfoData userInfoData = await OpenVipService.GetUserInfo(App.UserConfig.UserId);
            if (userInfoData != null)
            {
                App.UserConfig.UserId = userInfoData.UserId;
                App.UserConfig.OpenId = userInfoData.OpenId;
                App.UserConfig.NickName = userInfoData.NickName;
                App.UserConfig.AvatarUrl = userInfoData.AvatarUrl;
                // Start and end times arrive as strings and are stored as timestamps.
                App.UserConfig.StartTime = ConvertUtils.ConvertToTimestamp(userInfoData.StartTime);
                App.UserConfig.EndTime = ConvertUtils.ConvertToTimestamp(userInfoData.EndTime);
                App.UserConfig.VipType = userInfoData.VipType;
                App.UserConfig.IsLoggin = true;
                DateTime endTime;
                // IsVip is worked out locally from the raw EndTime string parsed with the current
                // culture: an end of yesterday gives false, and an unparsable value also gives
                // false.
                bool result = DateTime.TryParse(userInfoData.EndTime, out endTime);
                if (result)
                {
                    App.UserConfig.IsVip = endTime > DateTime.Now;
                }
                else
                {
                    App.UserConfig.IsVip = false;
                }
                // Saved after IsVip is set, so the file matches the in-memory config.
                XmlConfigHelper.SaveUserConfig(App.UserConfig);
            }
        }

    }
}
