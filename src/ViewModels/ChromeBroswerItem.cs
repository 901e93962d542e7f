/*
 * Chrome entry of the browser page: Analize rebuilds CleanHelper's shared Chrome preview list on a
 * worker thread and records the size it returns, and ClearUp cleans that list, clears it and
 * zeroes FileSize, so ClearUp acts only on what the last Analize found.
 */
using Optimizer;
using PCOptimizer.Services;
namespace PCOptimizer.ViewModels
{
    public class ChromeBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize fileSize = new ByteSize(0);

            await Task.Run(() =>
            {             
                CleanHelper.PreviewChromeCleanList.Clear();
                fileSize = CleanHelper.PreviewChromeClean(true, false, false, false, true);
            });

            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                //清理
                CleanHelper.Clean(CleanHelper.PreviewChromeCleanList);

                CleanHelper.PreviewChromeCleanList.Clear();
            });

            FileSize = new ByteSize(0);
        }
    }
}
