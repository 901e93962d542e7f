/*
 * View model for the login dialog. It copies the saved user state from App.UserConfig and, when
 * the user is not logged in, requests a login QR code for a fresh random state token. It then
 * polls the login service with that token every two seconds, for up to 30 attempts. A successful
 * poll writes the user data into App.UserConfig, saves it and closes the owner window with
 * DialogResult true. Closing the window cancels the polling. Logout clears and saves the config,
 * and popup triggers login or VIP controls on the main window.
 */
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using PCOptimizer.Utils;
using PCOptimizer.Services;
namespace PCOptimizer.ViewModels
{
    internal partial class LoginViewModel : ObservableObject
    {

        #region 定义

        private Window _ownerWindow;
        private CancellationTokenSource _cancellationTokenSource;
        #endregion

        #region 数据绑定

        public bool IsLoggin { get; set; }
        public bool IsVip { get; set; }


        private string _avatar { get; set; } = "Assets/Icons/DefaultAvatar.png";
        public string Avatar
        {
            get => _avatar;
            set
            {
                if (_avatar != value)
                {
                    _avatar = value;
                    OnPropertyChanged(nameof(Avatar));
                }
            }
        }

        /// <summary>
        /// Random token shared by the QR request and the polling, which ties the scanned login to
        /// this dialog.
        /// </summary>
        private string loginState { get; set; }

        private string _nickName { get; set; } = "";
        public string NickName
        {
            get => _nickName;
            set
            {
                if (_nickName != value)
                {
                    _nickName = value;
                    OnPropertyChanged(nameof(NickName));
                }
            }
        }

        private string _vipType { get; set; } = "";
        public string VipType
        {
            get => _vipType;
            set
            {
                if (_vipType != value)
                {
                    _vipType = value;
                    OnPropertyChanged(nameof(VipType));
                }
            }
        }
        private BitmapImage _qrCodeImage { get; set; }
        public BitmapImage QrCodeImage
        {
            get { return _qrCodeImage; }
            set
            {
                _qrCodeImage = value;
                OnPropertyChanged(nameof(QrCodeImage));
            }
        }

        private bool _qrCodeExpired { get; set; }
        public bool QrCodeExpired
        {
            get => _qrCodeExpired;
            set
            {
                if (_qrCodeExpired != value)
                {
                    _qrCodeExpired = value;
                    OnPropertyChanged(nameof(QrCodeExpired));
                }
            }
        }

        private string _expiredTime { get; set; }
        public string ExpiredTime
        {
            get => _expiredTime;
            set
            {
                if (_expiredTime != value)
                {
                    _expiredTime = value;
                    OnPropertyChanged(nameof(ExpiredTime));
                }
            }
        }
        #endregion

        public LoginViewModel(Window ownerWindow)
        {
            this._ownerWindow = ownerWindow;
            this.IsLoggin = App.UserConfig.IsLoggin;
            this.IsVip = App.UserConfig.IsVip;

            //设置用户头像和NickName
            if (!String.IsNullOrEmpty(App.UserConfig.AvatarUrl))
            {
                this.Avatar = App.UserConfig.AvatarUrl;
            }
            if (!String.IsNullOrEmpty(App.UserConfig.NickName))
            {
                this.NickName = App.UserConfig.NickName;
            }

            //设置用户会员类型
            if (!String.IsNullOrEmpty(App.UserConfig.VipType))
            {
                this.VipType = App.UserConfig.VipType;
            }

            this.ExpiredTime = App.UserConfig.EndTime.ConvertTimestampToDateTime();

            if (!IsLoggin)
            {
                QrCodeExpired = false;
                // Neither call is awaited. loginState is assigned before GenerateLoginQrCode
                // reaches its first await, so polling starts at once and still uses the new token.
                GenerateLoginQrCode();
                StartUserInfoPolling();
            }

            // Cancellation is checked only at the top of each loop iteration, so a running delay
            // or request finishes first.
            _ownerWindow.Closed += (sender, args) =>
            {
                StopPolling();
            };



        }



        /// <summary>
        /// A failed request cancels polling only if StartUserInfoPolling has already created its
        /// token source. In either case, the code is shown as expired.
        /// </summary>
        public async Task GenerateLoginQrCode()
        {
            try
            {
                this.loginState = Guid.NewGuid().ToString();
                string url = await LoginService.WxLoginAsync(loginState);
                QrCodeImage = QrCodeGenerator.GenerateQrCode(url, 250, 250);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                StopPolling();
                QrCodeExpired = true;
            }
        }

        /// <summary>
        /// async void: all exceptions are caught inside, so none escape to the caller. Thirty
        /// iterations of a two-second delay give the code roughly 60 seconds before it is marked
        /// expired.
        /// </summary>
        public async void StartUserInfoPolling()
        {
            try
            {
                int count = 0;
                QrCodeExpired = false;
                // Each call creates a new source, and StopPolling cancels only the most recent
                // one.
                _cancellationTokenSource = new CancellationTokenSource();
                var token = _cancellationTokenSource.Token;
                while (count < 30)
                {
                    token.ThrowIfCancellationRequested();
                    await Task.Delay(2000);
                    var userInfo = await LoginService.GetUserInfoAsync(loginState);
                    if (userInfo != null)
                    {
                        App.UserConfig.UserId = userInfo.UserId;
                        App.UserConfig.OpenId = userInfo.OpenId;
                        App.UserConfig.NickName = userInfo.NickName;
                        App.UserConfig.AvatarUrl = userInfo.AvatarUrl;
                        App.UserConfig.StartTime = userInfo.StartTime.ConvertToTimestamp();
                        App.UserConfig.EndTime = userInfo.EndTime.ConvertToTimestamp();
                        App.UserConfig.VipType = userInfo.VipType;
                        App.UserConfig.IsLoggin = true;
                        // VIP status is true only if EndTime parses and is later than the local
                        // time now; an unparsable value counts as not VIP.
                        if (DateTime.TryParse(userInfo.EndTime, out var vipExpireTime))
                        {
                            App.UserConfig.IsVip = vipExpireTime > DateTime.Now;
                        }
                        else
                        {
                            App.UserConfig.IsVip = false;
                        }

                        XmlConfigHelper.SaveUserConfig(App.UserConfig);
                        // Pushes count past 30, so the loop ends after the increment below.
                        count = 3000;

                        // WPF throws on setting DialogResult unless the window was opened with
                        // ShowDialog.
                        _ownerWindow.DialogResult = true;
                        _ownerWindow.Close();
                    }

                    count++;
                }


                QrCodeExpired = true;
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("用户信息轮询被取消");
            }
            catch (Exception ex)
            {
                Console.WriteLine("轮询用户信息失败: " + ex.Message);
            }
        }

        public void StopPolling()
        {
            _cancellationTokenSource?.Cancel();
        }

        [RelayCommand]
        private void Logout()
        {
            // Clears every user field and saves it, then closes the dialog with true, the same
            // result as a successful login.
            App.UserConfig.UserId = null;
            App.UserConfig.OpenId = null;
            App.UserConfig.NickName = null;
            App.UserConfig.AvatarUrl = null;
            App.UserConfig.StartTime = 1;
            App.UserConfig.EndTime = 1;
            App.UserConfig.VipType = "";
            App.UserConfig.IsLoggin = false;
            App.UserConfig.IsVip = false;

            XmlConfigHelper.SaveUserConfig(App.UserConfig);

            _ownerWindow.DialogResult = true;
            _ownerWindow.Close();
        }

        [RelayCommand]
        private void OpenVip()
        {
            // The main window's controls are triggered before this dialog closes.
            popup();
            _ownerWindow.DialogResult = true;
            _ownerWindow.Close();
        }
        /// <summary>
        /// 如果未登录时弹窗
        /// </summary>
        /// <returns>true:表示弹窗成功<br/>false:表示弹窗未成功</returns>
        public static bool popup()
        {
            // A logged-out user gets a synthetic PreviewMouseLeftButtonDown raised on the element
            // named LoginButton, which must be a Grid or the cast throws. If that element is
            // missing, the expiry check runs next. EndTime is read as Unix seconds: after Logout
            // it is 1, which is long past, so OpenVipButton's Click is raised. The method returns
            // true only if one of the two events was raised.
            Window mainWindow = Application.Current.MainWindow;
            if (!App.UserConfig.IsLoggin)
            {
                var button = (System.Windows.Controls.Grid)mainWindow.FindName("LoginButton");
                if (button != null)
                {
                    //打开注册登录页
                    var mouseButtonEventArgs = new MouseButtonEventArgs(
                            Mouse.PrimaryDevice,
                            0,
                            MouseButton.Left
                            )
                    {
                        RoutedEvent = UIElement.PreviewMouseLeftButtonDownEvent
                    };
                    button.RaiseEvent(mouseButtonEventArgs);
                    return true;
                }

            }
            if (DateTimeOffset.FromUnixTimeSeconds(App.UserConfig.EndTime) < DateTimeOffset.UtcNow)
            {
                var button = (System.Windows.Controls.Button)mainWindow.FindName("OpenVipButton");
                if (button != null)
                {
                    button.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                    return true;
                }
            }
            return false;
        }
    }
}
