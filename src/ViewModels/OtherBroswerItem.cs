/*
 * Previews Brave browser data on a background thread into the shared static list
 * CleanHelper.PreviewBraveCleanList and reports its size. ClearUp deletes whatever that list holds
 * and empties it, so Analize must run first.
 */
using Optimizer;

namespace PCOptimizer.ViewModels
{
    public class OtherBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize fileSize = new ByteSize(0);
            await Task.Run(() =>
            {
                Optimizer.CleanHelper.PreviewBraveCleanList.Clear();

                //可单独设置
                fileSize = Optimizer.CleanHelper.PreviewBraveClean(true, false, false, false, true);

            });
            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                Optimizer.CleanHelper.Clean(Optimizer.CleanHelper.PreviewBraveCleanList);
                Optimizer.CleanHelper.PreviewBraveCleanList.Clear();
            });
            FileSize = new ByteSize(0);
        }


    }
}
