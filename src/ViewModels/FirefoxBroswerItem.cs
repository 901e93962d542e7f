/*
 * Firefox entry of the browser page; Analize rebuilds CleanHelper's shared Firefox preview list on
 * a worker thread and records the returned size, and ClearUp cleans the entries in that list,
 * clears it and sets FileSize back to zero.
 */
using Optimizer;
using PCOptimizer.Services;

namespace PCOptimizer.ViewModels
{
    public class FirefoxBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize fileSize = new ByteSize(0);

            await Task.Run(() =>
            {
                CleanHelper.PreviewFireFoxCleanList.Clear();
                fileSize = CleanHelper.PreviewFireFoxClean(true, false, false);
            });

            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                //清理
                CleanHelper.Clean(CleanHelper.PreviewFireFoxCleanList);

                CleanHelper.PreviewFireFoxCleanList.Clear();
            });

            FileSize = new ByteSize(0);
        }
    }
}
