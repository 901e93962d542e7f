using System.Diagnostics;

namespace Optimizer
{
    public static class Utilities
    {
        public static void EnableHibernation()
        {
            RunCommand("powercfg", "/hibernate on");
        }

        public static void DisableHibernation()
        {
            RunCommand("powercfg", "/hibernate off");
        }

        /// <summary>隐藏窗口运行系统命令并等待结束，运行不了的跳过</summary>
        internal static void RunCommand(string fileName, string arguments)
        {
            try
            {
                using Process? process = Process.Start(new ProcessStartInfo(fileName, arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false
                });
                process?.WaitForExit();
            }
            catch (Exception)
            {
                // 命令不存在或无权限
            }
        }
    }
}
