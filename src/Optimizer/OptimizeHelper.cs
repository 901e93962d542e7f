using System.IO;
using Microsoft.Win32;

namespace Optimizer
{
    /// <summary>
    /// 系统设置优化：休眠、系统还原、预加载（SysMain）与错误报告
    /// </summary>
    public static class OptimizeHelper
    {
        private const string ErrorReportingKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\Windows Error Reporting";

        // 系统盘根目录，如 C:\
        private static string? SystemDrive => Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) is { Length: > 0 } root ? root : null;

        public static ByteSize PreviewHibernateSize()
        {
            return SystemDrive == null ? default : CleanHelper.AddFiles(null, SystemDrive, "hiberfil.sys", false);
        }

        public static ByteSize PreviewSystemRestoreSize()
        {
            return SystemDrive == null ? default : CleanHelper.AddFiles(null, Path.Combine(SystemDrive, "System Volume Information"));
        }

        public static ByteSize PreviewSuperfetchSize()
        {
            return CleanHelper.AddFiles(null, CleanHelper.InFolder(Environment.SpecialFolder.Windows, "Prefetch"));
        }

        public static ByteSize PreviewErrorReportSize()
        {
            return CleanHelper.ErrorReportSize(null);
        }

        public static void EnableSystemRestore()
        {
            Utilities.RunCommand("powershell", $"-NoProfile -Command \"Enable-ComputerRestore -Drive '{SystemDrive}'\"");
        }

        public static void DisableSystemRestore()
        {
            Utilities.RunCommand("powershell", $"-NoProfile -Command \"Disable-ComputerRestore -Drive '{SystemDrive}'\"");
        }

        public static void EnableSuperfetch()
        {
            Utilities.RunCommand("sc", "config SysMain start= auto");
            Utilities.RunCommand("sc", "start SysMain");
        }

        public static void DisableSuperfetch()
        {
            Utilities.RunCommand("sc", "stop SysMain");
            Utilities.RunCommand("sc", "config SysMain start= disabled");
        }

        public static void EnableErrorReporting()
        {
            SetErrorReportingDisabled(0);
        }

        public static void DisableErrorReporting()
        {
            SetErrorReportingDisabled(1);
        }

        private static void SetErrorReportingDisabled(int disabled)
        {
            try
            {
                Registry.SetValue(ErrorReportingKey, "Disabled", disabled, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
                // 无权限
            }
        }
    }
}
