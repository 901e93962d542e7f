using System.IO;
using System.Diagnostics;
using System.Text.Json.Serialization;
using Microsoft.Win32;

namespace Optimizer
{
    /// <summary>
    /// 一个启动项：注册表 Run 键中的一个值（FileLocation 为其命令行），或启动文件夹中的一个文件
    /// </summary>
    public class StartupItem
    {
        internal const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public string Name { get; set; } = "";
        public string FileLocation { get; set; } = "";

        // Run 键所在的根键；启动文件夹中的项为 null
        public RegistryHive? Hive { get; set; }

        // 备份时保存的启动文件夹中文件的内容
        public byte[]? Content { get; set; }

        [JsonIgnore]
        public bool RemoveFlag { get; set; }

        public void Remove()
        {
            try
            {
                if (Hive == null)
                {
                    File.Delete(FileLocation);
                }
                else
                {
                    using RegistryKey? key = RegistryKey.OpenBaseKey(Hive.Value, RegistryView.Default).OpenSubKey(RunKey, true);
                    key?.DeleteValue(Name, false);
                }
            }
            catch (Exception)
            {
                // 无权限（如 HKLM）或已不存在
            }
        }

        // 把备份中的启动项放回原处
        internal void Restore()
        {
            try
            {
                if (Hive == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FileLocation)!);
                    File.WriteAllBytes(FileLocation, Content ?? []);
                }
                else
                {
                    using RegistryKey key = RegistryKey.OpenBaseKey(Hive.Value, RegistryView.Default).CreateSubKey(RunKey, true);
                    key.SetValue(Name, FileLocation);
                }
            }
            catch (Exception)
            {
                // 无权限
            }
        }

        /// <summary>在资源管理器中选中该启动项的文件</summary>
        public void LocateFile()
        {
            string path = FileLocation.Trim();
            if (path.StartsWith('"'))
            {
                path = path.Split('"')[1];
            }
            else if (path.Contains(".exe", StringComparison.OrdinalIgnoreCase))
            {
                path = path[..(path.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4)];
            }
            Process.Start("explorer.exe", $"/select,\"{path}\"");
        }
    }
}
