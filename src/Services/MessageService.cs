using System.Windows;

namespace PCOptimizer.Services
{
    public static class MessageService
    {
        /// <summary>弹出确认框，确定返回 true</summary>
        public static bool ShowDialog(string message)
        {
            return ShowOverMask(new MessageWindow { Message = message });
        }

        // 在主窗口的遮罩层上弹出对话框
        internal static bool ShowOverMask(Window dialog)
        {
            if (Application.Current.MainWindow is not MainWindow mainWindow)
                throw new InvalidOperationException("MainWindow is not set.");
            try
            {
                mainWindow.ShowMask();
                dialog.Owner = mainWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return dialog.ShowDialog() == true;
            }
            finally
            {
                mainWindow.HideMask();
            }
        }
    }
}
