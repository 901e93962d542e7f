/*
 * Service cards that open a web address stored in each card's Tag. A click first goes through
 * popup, which switches to the login or renewal flow when needed. Otherwise it reads the user's
 * default http handler from the registry and starts it with the address, and falls back to the
 * shell when no browser path can be found.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PCOptimizer.Views
{
    /// <summary>
    /// personalizedservices.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalizedServices : UserControl
    {
        public PersonalizedServices()
        {
            InitializeComponent();
        }

        private void Card_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A true result means the login or renewal flow was started instead, so the link is
            // not opened.
            if (popup())
                return;

            string? defaultBrowser = GetDefaultBrowser();
            if (sender is FrameworkElement element && element.Tag is string url)
            {
                try
                {
                    // A null path covers both a missing registry entry and a command line that
                    // could not be parsed.
                    if (defaultBrowser == null)
                    {
                        // 如果无法确定默认浏览器 直接用 Uri 打开
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = url,
                            UseShellExecute = true
                        });
                    }
                    else
                    {
                        // 通过命令行参数让浏览器在新窗口中打开
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = defaultBrowser,
                            Arguments = "-new-window " + url,
                            UseShellExecute = true
                        });
                    }
                }
                catch
                {
                    // Any launch failure is caught and reported together with the address that
                    // failed.
                    MessageBox.Show($"无法打开链接：{url}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public static string? GetDefaultBrowser()
        {
            try
            {
                // The ProgId under the per-user http UserChoice key names the handler the user
                // chose for http links.
                using (var key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice"))
                {
                    if (key != null)
                    {
                        var progId = key.GetValue("ProgId") as string;
                        if (!string.IsNullOrEmpty(progId))
                        {
                            return GetBrowserExecutableFromProgId(progId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"无法获取默认浏览器: {ex.Message}");
            }
            return null;
        }

        private static string? GetBrowserExecutableFromProgId(string progId)
        {
            try
            {
                // The default value of the ProgId's open command key holds the command line used
                // to start the handler.
                using (var key = Registry.ClassesRoot.OpenSubKey(progId + "\\shell\\open\\command"))
                {
                    if (key != null)
                    {
                        // Splitting on quotes takes the text between the first two quotes, so a
                        // command such as "C:\B\b.exe" %1 yields C:\B\b.exe; an unquoted command
                        // gives a single element, the index throws and the catch returns null.
                        var command = key.GetValue(null) as string;
                        if (!string.IsNullOrEmpty(command))
                        {
                            // 命令通常以路径开头，并可能包含参数 %1
                            return command.Split('"')[1]; // 提取可执行文件路径
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"无法解析浏览器路径: {ex.Message}");
            }
            return null;
        }

        private bool popup()
        {
            Window mainWindow = System.Windows.Application.Current.MainWindow;
            // Not logged in: simulates a left mouse press on the main window's LoginButton grid so
            // that its own handler starts the login flow; if that element is missing, the expiry
            // check still runs.
            if (!App.UserConfig.IsLoggin)
            {
                Grid loginButton = (Grid)mainWindow.FindName("LoginButton");
                if (loginButton != null)
                {
                    //模拟点击登录按钮
                    RoutedEventArgs routedEventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                    {
                        RoutedEvent = Grid.PreviewMouseLeftButtonDownEvent
                    };
                    loginButton.RaiseEvent(routedEventArgs);
                    return true;
                }
            }

            // EndTime is read as Unix seconds; an end time earlier than now raises Click on
            // OpenVipButton.
            if (DateTimeOffset.FromUnixTimeSeconds(App.UserConfig.EndTime) < DateTimeOffset.UtcNow)
            {
                System.Windows.Controls.Button? OpenVipButton = (System.Windows.Controls.Button?)mainWindow.FindName("OpenVipButton");
                if (OpenVipButton != null)
                {
                    OpenVipButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                    return true;
                }
            }

            return false;
        }
    }
}
