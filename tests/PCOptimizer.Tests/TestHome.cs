// 测试间共用环境变量，不能并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PCOptimizer.Tests
{
    /// <summary>把 HOME、XDG_* 与 TMPDIR 指向一个新的临时文件夹，让引擎只看到测试放的文件</summary>
    public sealed class TestHome : IDisposable
    {
        // 进程启动时的临时文件夹，之后的 TMPDIR 都指向它下面
        private static readonly string MachineTemp = Path.GetTempPath();

        /// <summary>
        /// Root is built from MachineTemp, not the current Path.GetTempPath(). Otherwise each root
        /// would be nested inside the previous test's tmp folder, which Dispose deletes.
        /// </summary>
        public string Root { get; } = Path.Combine(MachineTemp, "pcoptimizer-" + Guid.NewGuid().ToString("N"));

        public TestHome()
        {
            string home = Path.Combine(Root, "home");
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, ".local", "share"));
            Environment.SetEnvironmentVariable("XDG_CACHE_HOME", Path.Combine(home, ".cache"));
            // With TMPDIR set here, Path.GetTempPath() in the code under test lands in Root/tmp.
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(Root, "tmp") + "/");
            Directory.CreateDirectory(Path.Combine(home, ".config"));
            Directory.CreateDirectory(Path.Combine(home, ".local", "share"));
            Directory.CreateDirectory(Path.Combine(Root, "tmp"));
        }

        /// <summary>在特殊文件夹下放一个指定大小的文件，返回其路径</summary>
        public static string Plant(string folder, int bytes, params string[] names)
        {
            // The collection expression joins folder and names into one array for Path.Combine's
            // params overload.
            string path = Path.Combine([folder, .. names]);
            // Missing parent folders are created, so any depth of names works.
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }

        public static string Folder(Environment.SpecialFolder folder) => Environment.GetFolderPath(folder);

        public void Dispose()
        {
            // A recursive delete removes every planted file. The environment variables stay set
            // until the next TestHome constructor overwrites them.
            Directory.Delete(Root, true);
        }
    }
}
