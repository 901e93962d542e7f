/*
 * Page model for browser cleaning that scans and cleans five browser entries and keeps a progress
 * bar, a busy button label and subtitles up to date for its own page and for the parent dashboard.
 * Analize runs each child's scan in list order and, after every child, copies the shared
 * CleanHelper running total into FileSize and ParentFileSize. ClearUp asks for confirmation, then
 * cleans the selected children one after another and subtracts each one's size. Both methods set
 * the busy flags around the work and finish with SetSubtitle.
 */
using Optimizer;
using PCOptimizer.Services;
using Serilog;
using System.Collections.ObjectModel;
using System.Windows;

namespace PCOptimizer.ViewModels
{
    public class BroswerCleanViewModel : ViewModelBase
    {
        // 正在扫描标志；初始为 false，当扫描开始时置 true（按钮禁用）
        private bool _isScanning;
        /// <summary>
        /// Inverted view of _isScanning for binding; the setter acts only when the value actually
        /// changes, and it also raises ButtonText because the label depends on this flag.
        /// </summary>
        public bool IsNotScanning
        {
            get { return !_isScanning; }
            set
            {
                if (_isScanning == value)
                {
                    _isScanning = !value;
                    OnPropertyChanged(nameof(IsNotScanning));
                    OnPropertyChanged(nameof(ButtonText));
                }
            }
        }

        private bool _isCleaning;
        public bool IsCleaning
        {
            get => _isCleaning;
            set
            {
                if (_isCleaning != value)
                {
                    _isCleaning = value;
                    OnPropertyChanged(nameof(IsCleaning));
                    OnPropertyChanged(nameof(ButtonText));
                }
            }
        }


        private double _progressWidth;
        public double ProgressWidth
        {
            get { return _progressWidth; }
            set { SetProperty(ref _progressWidth, value); }
        }

        private double _progress;
        public double Progress
        {
            get => _progress;
            set
            {
                if (SetProperty(ref _progress, value))
                {
                    // Maps a percentage to pixels on a 96-wide bar: Progress 50 gives a width of
                    // 48.
                    ProgressWidth = 96 * (value / 100.0);
                }
            }
        }

        // 按钮显示文本：忙碌时根据是否清理显示“正在清理”或“正在扫描”，否则显示“立即清理”
        public string ButtonText => !IsNotScanning ? (IsCleaning ? "正在清理" : "正在扫描") : "立即清理";

        public override async Task Analize()
        {
            //已经分析过的页面 不需要再分析
            if (FileSize.Bytes > 0)
            {
                // A page that already found bytes is not scanned again; a scan that found nothing,
                // or a page whose FileSize cleaning brought down to zero, will scan again.
                return;
            }

            FileSize = new ByteSize(0);

            Subtitle = "正在扫描...";

            ParentSubtitle = "正在扫描...";

            //初始化浏览器状态为扫描中（按钮禁用并显示“正在扫描”）
            IsNotScanning = false;
         
            //初始化进度
            Progress = 0;

            Log.Information("analize...");

            // Resets the shared running total so that the values read back in the loop reflect
            // only this scan.
            CleanHelper.PreviewSizeToBeFreed = new ByteSize(0);

            // Snapshot of the parent total before this page contributes, so the loop sets the
            // parent to the snapshot plus this page's running total instead of adding it again on
            // every pass.
            ByteSize originalParentFileSize = ParentFileSize;

            foreach (ViewModelBase item in BroswerItems)
            {
                await item.Analize();
                // Integer division: with five items, each step adds 20 to Progress and 5 to
                // ParentProgress, so this page contributes 25 points to the parent bar.
                Progress += 100 / BroswerItems.Count;
                FileSize = CleanHelper.PreviewSizeToBeFreed;

                ParentProgress += 25 / BroswerItems.Count;
                ParentFileSize = originalParentFileSize + CleanHelper.PreviewSizeToBeFreed;
            }

            SetSubtitle();

            Log.Information(CleanHelper.PreviewSizeToBeFreed.ToString());

            IsNotScanning = true;
        }

        public ObservableCollection<ViewModelBase> BroswerItems { get; set; }

        public BroswerCleanViewModel()
        {
            BroswerItems = new()
            {
                new ChromeBroswerItem
                {
                    IconPath = "/Assets/Icons/Chrome.png",
                    Title = "Chrome",
                    IsSelected = true,
                    Row = 0,
                    Column = 0
                },
                new FirefoxBroswerItem
                {
                    IconPath = "/Assets/Icons/Firefox.png",
                    Title = "Firefox 火狐浏览器",
                    IsSelected = true,
                    Row = 0,
                    Column = 1
                },
                 new EdgeBroswerItem
                {
                    IconPath = "/Assets/Icons/Edge.png",
                    Title = "Microsoft Edge",
                    IsSelected = true,
                    Row = 1,
                    Column = 0
                },
                 new IEBroswerItem
                {
                    IconPath = "/Assets/Icons/IE.png",
                    Title = "IE浏览器",
                    IsSelected = true,
                    Row = 1,
                    Column = 1
                },
                 new OtherBroswerItem
                {
                    IconPath = "/Assets/Icons/BroswerCleanServiceBig.png",
                    Title = "其他",
                    IsSelected = true,
                    Row = 2,
                    Column = 0
                }
            };
        }

        public override async Task ClearUp()
        {
            // Nothing happens unless the user confirms the warning that saved login passwords will
            // be cleared.
            if (MessageService.ShowDialog("清理后，您的登录密码将被清理，确定要清理吗？"))
            {
                IsNotScanning = false;  //将状态置为忙碌（按钮禁用）
                IsCleaning = true;
                Subtitle = "正在清理...";
                Progress = 0;
                int itemsCount = BroswerItems.Count(item => item.IsSelected);
                // Each selected item moves the bar forward by an equal integer share: three
                // selected give 33 each and the bar ends at 99; with none selected, the loop
                // cleans nothing.
                int unitsPercent = itemsCount > 0 ? 100 / itemsCount : 0;
                foreach (ViewModelBase item in BroswerItems)
                {
                    if (item.IsSelected)
                    {
                        // Captured before cleaning because the browser items reset their own
                        // FileSize to zero once they are cleaned.
                        ByteSize itemFileSize = item.FileSize;
                        // Items run one at a time; Task.Run unwraps the returned Task, so the
                        // await waits until the child's clean has finished.
                        await Task.Run(() => item.ClearUp());
                        Progress += unitsPercent;
                        FileSize -= itemFileSize;
                    }
                }

                IsCleaning = false;
                IsNotScanning = true;
                SetSubtitle();
            }
        }

        public override void SetSubtitle()
        {
            // Only selected items count, so unchecking a browser lowers the shown total without a
            // rescan.
            ByteSize selectedByteSize = new ByteSize(0);
            foreach (ViewModelBase item in BroswerItems)
            {
                if (item.IsSelected)
                {
                    selectedByteSize += item.FileSize;
                }
            }

            Subtitle = "已选择 " + Converters.ConvertUtil.ByteSizeToString(selectedByteSize) + " 垃圾";

            ParentSubtitle = "已发现 " + Converters.ConvertUtil.ByteSizeToString(selectedByteSize) + " 可清理文件";
        }

        /// <summary>
        /// Switches the main window's selected content to the entry at index 2 of its ContentItems.
        /// </summary>
        public override void navigateTo()
        {
            (Application.Current.MainWindow as MainWindow).viewModel.SelectedItem = (Application.Current.MainWindow as MainWindow).viewModel.ContentItems[2];
        }
    }
}
