/*
 * Prepares the application before any window opens. It registers code-page encodings and builds a
 * dependency-injection container holding one shared instance of each of six page view models. It
 * then loads the user configuration from XML into a static property and initializes the native
 * SDK, all before WPF's own startup runs. ServiceProvider and UserConfig are set only in
 * OnStartup, so code that reads them must run after it.
 */
using System.Windows;
using PCOptimizer.Services;
using System.Runtime.InteropServices;
using PCOptimizer.Utils;
using Microsoft.Extensions.DependencyInjection;
using PCOptimizer.ViewModels;

namespace PCOptimizer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        /// <summary>
        /// Null until OnStartup builds the container, so view models cannot be resolved before
        /// startup.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        //窗体内部切换，可拆分
        internal string StartupPage { get; set; }

        /// <summary>
        /// Marked non-null with null!, but it holds null until OnStartup loads it; MainWindow
        /// changes this shared instance in place and saves it back.
        /// </summary>
        public static Model.UserConfig UserConfig { get; set; } = null!;

        protected override void OnStartup(StartupEventArgs e)
        {
            // 注册 CodePages 编码提供器
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // Each view model is created on first resolve, and the same instance is returned on
            // every later resolve.
            var services = new ServiceCollection();
            services.AddSingleton<SystemCleanupViewModel>();
            services.AddSingleton<BroswerCleanViewModel>();
            services.AddSingleton<StartupSettingViewModel>();
            services.AddSingleton<OSOptimizeViewModel>();
            services.AddSingleton<DashboardViewModel>();
            services.AddSingleton<HumanServicesViewModel>();

            ServiceProvider = services.BuildServiceProvider();
            // Loaded before base.OnStartup, which raises the Startup event, so handlers of that
            // event already see the config.
            UserConfig = XmlConfigHelper.LoadUserConfig();

            InitSDK();
            base.OnStartup(e);
        }
        private void InitSDK()
        {
            // 初始化 SDK
            EnvInfo info = new EnvInfo();
            // dwSize carries the struct's unmanaged size, taken from Marshal.SizeOf so it matches
            // the marshaled layout rather than the managed one.
            info.dwSize = (uint)Marshal.SizeOf(typeof(EnvInfo));
            info.wszAppId = "YOUR_APP_ID";
            info.u64Qid = 0;

            // A return of 0 counts as success; any other code is shown to the user, and startup
            // continues either way.
            int res = SDK360.SDK360_Init(ref info);
            if (res == 0)
            {
                Console.WriteLine("SDK 初始化成功");
            }
            else
            {
                MessageBox.Show($"SDK 初始化失败: {res}");
            }
        }
        /// <summary>
        /// Sizes a new 1024x640 MainWindow against a 1920x1080 design resolution, scales it to the
        /// primary screen and shows it.
        /// </summary>
        private void ResizingWindows()
        {
            // 获取当前系统主显示器的分辨率
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;

            // 设计基准分辨率（假设为 1920x1080）
            double designWidth = 1920;
            double designHeight = 1080;

            // 计算缩放比例
            double scaleX = screenWidth / designWidth;
            double scaleY = screenHeight / designHeight;
            // The smaller ratio keeps the aspect ratio: 1366x768 gives 0.7115 and 0.7111, so the
            // scale is 0.7111.
            double scale = Math.Min(scaleX, scaleY); // 保证窗口内容不会超出屏幕

            // 创建主窗口
            var mainWindow = new MainWindow
            {
                Width = 1024,  // 原始窗口宽度
                Height = 640, // 原始窗口高度
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // 设置缩放比例
            mainWindow.Loaded += (s, ev) =>
            {
                // The scale is set in Loaded, so it is applied after the window's content has been
                // created.
                mainWindow.LayoutTransform = new System.Windows.Media.ScaleTransform(scale, scale);
            };

            // 显示主窗口
            mainWindow.Show();
        }
    }
}
