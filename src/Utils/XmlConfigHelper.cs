using System.IO;
using System.Xml.Serialization;
using PCOptimizer.Model;

namespace PCOptimizer.Utils
{
    /// <summary>
    /// 用户配置：保存在用户应用数据目录下的 XML 文件
    /// </summary>
    public static class XmlConfigHelper
    {
        private static readonly XmlSerializer Serializer = new(typeof(UserConfig));

        private static string ConfigFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "PCOptimizer", "UserConfig.xml");

        public static UserConfig LoadUserConfig()
        {
            if (!File.Exists(ConfigFile))
            {
                return new UserConfig();
            }
            using FileStream stream = File.OpenRead(ConfigFile);
            return Serializer.Deserialize(stream) as UserConfig ?? new UserConfig();
        }

        public static void SaveUserConfig(UserConfig config)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile)!);
            using FileStream stream = File.Create(ConfigFile);
            Serializer.Serialize(stream, config);
        }
    }
}
