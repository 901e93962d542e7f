/*
 * Runs the cleanup, system-setting, browser and startup engines against a TestHome folder tree.
 * Each test plants files of known sizes with Plant, or shell scripts on PATH. It then checks the
 * byte totals the view models report and which files survive. Every test runs Analize before
 * ClearUp or Remove, so the later step works on what the scan found.
 */
using System.Runtime.CompilerServices;
using Optimizer;
using PCOptimizer.ViewModels;
using static PCOptimizer.Tests.TestHome;
using static System.Environment;

namespace PCOptimizer.Tests
{
    public class EngineTests
    {
        [Fact]
        public async Task SystemCleanupFindsAndCleansTempFiles()
        {
            using TestHome home = new();
            // TestHome points TMPDIR at its own tmp folder, so Path.GetTempPath() here is inside
            // the test root.
            string log = Plant(Path.GetTempPath(), 100, "setup.log");
            string nested = Plant(Path.GetTempPath(), 50, "cache", "part.tmp");
            // This file is outside the temp folder, so it must be neither counted nor deleted.
            string kept = Plant(Folder(SpecialFolder.UserProfile), 10, "notes.txt");
            SystemCleanupViewModel viewModel = new();

            await viewModel.Analize();
            // 150 = 100 (setup.log) + 50 (cache/part.tmp). The 10-byte notes.txt is not counted.
            Assert.Equal(150, viewModel.FileSize.Bytes);

            viewModel.SystemJunkItems[3].IsSelected = false; // 不清回收站，也就不弹确认框
            await viewModel.ClearUp();
            Assert.False(File.Exists(log));
            Assert.False(File.Exists(nested));
            Assert.True(File.Exists(kept));
            // After cleanup the reported size falls back to 0.
            Assert.Equal(0, viewModel.FileSize.Bytes);
        }

        [Fact]
        public async Task DashboardCleanupFinishesBeforeItReturns()
        {
            using TestHome home = new();
            string log = Plant(Path.GetTempPath(), 100, "setup.log");
            SystemCleanupViewModel systemCleanup = new() { IsSelected = true };
            systemCleanup.SystemJunkItems[3].IsSelected = false;
            await systemCleanup.Analize();
            // 首页的构造函数取 WPF 的 App，这里只把系统垃圾清理放进它的清理项
            var dashboard = (DashboardViewModel)RuntimeHelpers.GetUninitializedObject(typeof(DashboardViewModel));
            dashboard.CleanupItems = new() { systemCleanup };

            // The asserts run straight after the await, so the deletion must already be done when
            // ClearUp returns.
            await dashboard.ClearUp();
            Assert.False(File.Exists(log));
            Assert.Equal(0, systemCleanup.FileSize.Bytes);
        }

        [Fact]
        public async Task SettingsAreDisabledWhenTickedAndEnabledOtherwise()
        {
            using TestHome home = new();
            // 以记录参数的脚本代替 powercfg、powershell 与 sc
            string log = Path.Combine(home.Root, "commands.log");
            string bin = Directory.CreateDirectory(Path.Combine(home.Root, "bin")).FullName;
            foreach (string command in new[] { "powercfg", "powershell", "sc" })
            {
                string script = Path.Combine(bin, command);
                // Each script appends its own name and all its arguments as one line to
                // commands.log.
                File.WriteAllText(script, $"#!/bin/sh\necho \"{command} $*\" >> '{log}'\n");
                // Setting the file mode and using ":" as the PATH separator both assume a Unix
                // host.
                File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            }
            string path = GetEnvironmentVariable("PATH")!;
            // Putting bin first makes these scripts win over any real commands with the same
            // names.
            SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                OSOptimizeViewModel viewModel = new();
                viewModel.OptimizationItems[0].IsToggled = true; // 禁用休眠
                viewModel.OptimizationItems[2].IsToggled = true; // 禁用预加载
                foreach (SystemOptimizationItem item in viewModel.OptimizationItems)
                {
                    // ClearUp runs for every item, toggled or not, so the log also shows what
                    // untoggled items do.
                    await item.ClearUp();
                }
                string[] commands = File.ReadAllLines(log);
                // The four lines break down like this. Item 0 (toggled) gives powercfg. Item 1
                // (untoggled) gives one powershell line with Enable-ComputerRestore. Item 2
                // (toggled) gives two sc lines. No other item calls these three commands.
                Assert.Equal(4, commands.Length);
                Assert.Equal("powercfg /hibernate off", commands[0]);
                Assert.Contains("Enable-ComputerRestore", commands[1]);
                Assert.Equal(new[] { "sc stop SysMain", "sc config SysMain start= disabled" }, commands[2..]);
            }
            finally
            {
                // PATH is restored in finally so a failed assert does not leave the scripts on
                // PATH for later tests.
                SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public async Task BrowserCleanupFindsCachesAndCleansChromeCacheOnly()
        {
            using TestHome home = new();
            string profile = Path.Combine(Folder(SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data", "Default");
            string chromeCache = Plant(profile, 200, "Cache", "Cache_Data", "data_0");
            // Preferences sits in the profile but not in a cache folder, so its 20 bytes must not
            // be counted.
            string preferences = Plant(profile, 20, "Preferences");
            string firefoxCache = Plant(Folder(SpecialFolder.LocalApplicationData), 300, "Mozilla", "Firefox", "Profiles", "a1.default", "cache2", "entries", "E1");
            BroswerCleanViewModel viewModel = new();

            await viewModel.Analize();
            // 500 = 200 (Chrome cache) + 300 (Firefox cache2), with the 20-byte Preferences left
            // out.
            Assert.Equal(500, viewModel.FileSize.Bytes);
            Assert.Equal(200, viewModel.BroswerItems[0].FileSize.Bytes);
            Assert.Equal(300, viewModel.BroswerItems[1].FileSize.Bytes);

            // Only the first browser item (Chrome) is cleared; the Firefox file must survive.
            await viewModel.BroswerItems[0].ClearUp();
            Assert.False(File.Exists(chromeCache));
            Assert.True(File.Exists(preferences));
            Assert.True(File.Exists(firefoxCache));
        }

        [Fact]
        public void ChromiumPreviewsKeepToProfilesAndFlags()
        {
            using TestHome home = new();
            string userData = Path.Combine(Folder(SpecialFolder.LocalApplicationData), "BraveSoftware", "Brave-Browser", "User Data");
            string logins = Plant(userData, 7, "Profile 1", "Login Data");
            Plant(userData, 5, "Profile 1", "Cache", "f_000001");
            // ShaderCache lies directly under User Data, not under a profile, so its 900 bytes are
            // never counted.
            Plant(userData, 900, "ShaderCache", "Cache", "data_1"); // 不是用户配置
            // PreviewSizeToBeFreed is static and adds up across previews, so it is reset before
            // the sums below.
            CleanHelper.PreviewSizeToBeFreed = new ByteSize(0);

            // With the first and last flags set, Login Data (7) and the cache file (5) give 12.
            Assert.Equal(12, CleanHelper.PreviewBraveClean(true, false, false, false, true).Bytes);
            Assert.Contains(logins, CleanHelper.PreviewBraveCleanList);
            // The preview list is static too; clearing it makes the next DoesNotContain check the
            // second call alone.
            CleanHelper.PreviewBraveCleanList.Clear();
            // With the last flag cleared, Login Data drops out and only the 5-byte cache file
            // remains.
            Assert.Equal(5, CleanHelper.PreviewBraveClean(true, false, false, false, false).Bytes);
            Assert.DoesNotContain(logins, CleanHelper.PreviewBraveCleanList);
            // 17 = 12 + 5: each call returns its own total, while the static total keeps both.
            Assert.Equal(17, CleanHelper.PreviewSizeToBeFreed.Bytes);
        }

        [Fact]
        public async Task StartupItemIsRemovedAndRestoredFromBackup()
        {
            using TestHome home = new();
            // The file is planted empty, then given content so the restore can be checked by what
            // it contains.
            string file = Plant(Folder(SpecialFolder.ApplicationData), 0, "Microsoft", "Windows", "Start Menu", "Programs", "Startup", "tool.lnk");
            File.WriteAllText(file, "shortcut");
            StartupSettingViewModel viewModel = new();

            await viewModel.Analize();
            // The item name is the file name without its extension, "tool.lnk" → "tool".
            StartupItem item = Assert.Single(viewModel.StartupItems, i => i.Name == "tool");
            Assert.Equal(file, item.FileLocation);

            // The backup must be taken before Remove, or there would be nothing to restore.
            StartupHelper.BackupStartupItems();
            item.Remove();
            Assert.False(File.Exists(file));

            // The command both puts the file back and refreshes StartupItems.
            viewModel.RestoreStartupItemsCommand.Execute(null);
            Assert.Equal("shortcut", File.ReadAllText(file));
            Assert.Contains(viewModel.StartupItems, i => i.FileLocation == file);
        }

        [Fact]
        public void RestoreLeavesItemsThatAreStillThere()
        {
            using TestHome home = new();
            string file = Plant(Folder(SpecialFolder.ApplicationData), 3, "Microsoft", "Windows", "Start Menu", "Programs", "Startup", "kept.cmd");
            StartupHelper.BackupStartupItems();
            File.WriteAllText(file, "changed");

            // The backup holds 3 zero bytes, but the file still exists, so restore leaves the
            // "changed" text in place.
            StartupHelper.RestoreStartupItems();
            Assert.Equal("changed", File.ReadAllText(file));
        }

        [Fact]
        public void CleanSkipsWhatIsGoneAndDeletesTheRest()
        {
            using TestHome home = new();
            string gone = Path.Combine(home.Root, "removed-folder", "old.tmp");
            string present = Plant(home.Root, 4, "left.tmp");

            // The missing path comes first, so Clean must get past it without throwing to delete
            // the second file.
            CleanHelper.Clean(new List<string> { gone, present });
            Assert.False(File.Exists(present));
        }
    }
}
