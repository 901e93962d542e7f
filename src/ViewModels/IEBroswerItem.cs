/*
 * Previews the Internet Explorer cache on a background thread into the shared static list
 * CleanHelper.PreviewIECleanList and reports its size. ClearUp deletes whatever that list holds
 * and then empties it, so Analize must run first.
 */
using Optimizer;

namespace PCOptimizer.ViewModels
{
    public class IEBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize fileSize = new ByteSize(0);
            await Task.Run(() =>
            {
                // Clearing first keeps repeated scans from piling up duplicate entries in the
                // shared list.
                Optimizer.CleanHelper.PreviewIECleanList.Clear();
                fileSize = Optimizer.CleanHelper.PreviewInternetExplorerCache();

            });
            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                Optimizer.CleanHelper.Clean(Optimizer.CleanHelper.PreviewIECleanList);
                Optimizer.CleanHelper.PreviewIECleanList.Clear();

            });
            FileSize = new ByteSize(0);
        }

    }
}
