using System.IO;
using System.Text.Json;
using Microsoft.Win32;

namespace Optimizer
{
    /// <summary>
    /// 启动项：HKCU 与 HKLM 的 Run 键，以及当前用户与所有用户的启动文件夹
    /// </summary>
    public static class StartupHelper
    {
        private static string? BackupFile => CleanHelper.InFolder(Environment.SpecialFolder.ApplicationData, "PCOptimizer", "StartupBackup.json");

        public static List<StartupItem> GetStartupItems()
        {
            List<StartupItem> items = new();
            foreach (RegistryHive hive in new[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine })
            {
                try
                {
                    using RegistryKey? key = RegistryKey.OpenBaseKey(hive, RegistryView.Default).OpenSubKey(StartupItem.RunKey);
                    foreach (string name in key?.GetValueNames() ?? [])
                    {
                        items.Add(new StartupItem { Name = name, FileLocation = key!.GetValue(name)?.ToString() ?? "", Hive = hive });
                    }
                }
                catch (Exception)
                {
                    // 无注册表或无权限
                }
            }
            foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.CommonApplicationData })
            {
                string? startup = CleanHelper.InFolder(folder, "Microsoft", "Windows", "Start Menu", "Programs", "Startup");
                if (startup == null || !Directory.Exists(startup))
                {
                    continue;
                }
                try
                {
                    foreach (string file in Directory.GetFiles(startup))
                    {
                        if (!Path.GetFileName(file).Equals("desktop.ini", StringComparison.OrdinalIgnoreCase))
                        {
                            items.Add(new StartupItem { Name = Path.GetFileNameWithoutExtension(file), FileLocation = file });
                        }
                    }
                }
                catch (Exception)
                {
                    // 无权限
                }
            }
            return items;
        }

        /// <summary>把现有的启动项（连同启动文件夹中文件的内容）写入备份文件</summary>
        public static void BackupStartupItems()
        {
            string? backupFile = BackupFile;
            if (backupFile == null)
            {
                return;
            }
            List<StartupItem> items = GetStartupItems();
            foreach (StartupItem item in items.Where(i => i.Hive == null))
            {
                try
                {
                    item.Content = File.ReadAllBytes(item.FileLocation);
                }
                catch (Exception)
                {
                    // 读不了的文件不备份内容
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(backupFile)!);
            File.WriteAllText(backupFile, JsonSerializer.Serialize(items));
        }

        /// <summary>放回备份中有、现在已没有的启动项</summary>
        public static void RestoreStartupItems()
        {
            string? backupFile = BackupFile;
            if (backupFile == null || !File.Exists(backupFile))
            {
                return;
            }
            List<StartupItem> now = GetStartupItems();
            foreach (StartupItem item in JsonSerializer.Deserialize<List<StartupItem>>(File.ReadAllText(backupFile)) ?? [])
            {
                if (!now.Any(i => i.Hive == item.Hive && i.Name == item.Name && i.FileLocation == item.FileLocation))
                {
                    item.Restore();
                }
            }
        }
    }
}
