using Optimizer;
using PCOptimizer.Services;
namespace PCOptimizer.ViewModels
{
    public class ChromeBroswerItem : ViewModelBase
    {
        public override async Task Analize()
        {
            ByteSize FileSize = new ByteSize(0);

            await Task.Run(() =>
            {             
                CleanHelper.PreviewChromeCleanList.Clear();
                FileSize = CleanHelper.PreviewChromeClean(true, false, false, false, true);
            });

            this.FileSize = FileSize;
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
