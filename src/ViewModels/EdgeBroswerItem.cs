/*
 * Edge entry: Analize clears and refills CleanHelper's shared Edge preview list off the UI thread
 * and then stores the reported size; ClearUp cleans that list, empties it and zeroes FileSize, so
 * it removes only what the last Analize found.
 */
using Optimizer;
using PCOptimizer.Services;
namespace PCOptimizer.ViewModels
{
    public class EdgeBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize fileSize = new ByteSize(0);

            await Task.Run(() =>
            {             
                CleanHelper.PreviewEdgeCleanList.Clear();
                fileSize = CleanHelper.PreviewEdgeClean(true, false, false, false);
            });

            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                //清理
                CleanHelper.Clean(CleanHelper.PreviewEdgeCleanList);

                CleanHelper.PreviewEdgeCleanList.Clear();
            });

            FileSize = new ByteSize(0);
        }
    }
}
