using Optimizer;
using PCOptimizer.Services;

namespace PCOptimizer.ViewModels
{
    public class FirefoxBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize FileSize = new ByteSize(0);

            await Task.Run(() =>
            {
                CleanHelper.PreviewFireFoxCleanList.Clear();
                FileSize = CleanHelper.PreviewFireFoxClean(true, false, false);
            });

            this.FileSize = FileSize;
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
