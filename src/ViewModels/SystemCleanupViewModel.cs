/*
 * Scans four kinds of junk (temp files, dumps, error reports and the recycle bin) and deletes the
 * ones the user selects. Analize resets the shared CleanHelper.PreviewSizeToBeFreed, runs each
 * item's scan and copies that running total into FileSize and ParentFileSize after each item. Each
 * junk item's Analize rebuilds a CleanHelper preview list that its ClearUp later deletes and
 * empties, so a scan must come before cleaning. ClearUp runs the selected items on background
 * tasks and subtracts each item's size as it finishes. The scanning and cleaning flags decide
 * ButtonText.
 */
using Optimizer;
using PCOptimizer.Converters;
using PCOptimizer.Services;
using Serilog;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Application = System.Windows.Application;

namespace PCOptimizer.ViewModels
{
    public class SystemCleanupViewModel : ViewModelBase
    {
        public ObservableCollection<ViewModelBase> SystemJunkItems { get; set; }
        private bool _isScanning = false;
        private bool _isCleaning = false;

        /// <summary>
        /// Stored inverted in _isScanning. The setter also notifies ButtonText, whose text depends
        /// on this flag.
        /// </summary>
        public bool IsNotScanning
        {
            get
            {
                return !_isScanning;
            }
            set
            {
                if (_isScanning != !value)
                {
                    _isScanning = !value;
                    OnPropertyChanged(nameof(IsNotScanning));
                    OnPropertyChanged(nameof(ButtonText));
                }
            }
        }

        public bool IsCleaning
        {
            get
            {
                return _isCleaning;
            }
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
        #region 进度条
        private double _progressWidth = 0;
        public double ProgressWidth
        {
            get => _progressWidth;
            set => SetProperty(ref _progressWidth, value);
        }
        private double _progress;
        public double Progress
        {
            get => _progress;
            set
            {
                if (SetProperty(ref _progress, value))
                {
                    // Maps a percentage to a bar up to 96 units wide, e.g. 50 gives 96 × 0.5 = 48.
                    ProgressWidth = 96 * (value / 100);
                }
            }
        }
        #endregion
        #region 按钮文本
        /// <summary>
        /// Scanning and not cleaning gives "正在扫描"; scanning and cleaning gives "正在清理"; otherwise
        /// "立即清理". ClearUp sets IsNotScanning to false while it runs, so the cleaning text can
        /// show.
        /// </summary>
        public string ButtonText
        {
            get
            {
                if (IsNotScanning == false)
                {
                    if (IsCleaning == false)
                    {
                        return "正在扫描";
                    }
                    return "正在清理";
                }
                return "立即清理";
            }
        }
        #endregion

        public SystemCleanupViewModel()
        {
            // Row and Column place the items in a 2×2 grid, and all of them start selected.
            // ClearUp reads index 3 as the recycle bin, so the order matters.
            SystemJunkItems = new ObservableCollection<ViewModelBase>
            {
                new TempJunkItem() {IconPath = "/Assets/Icons/TempFile.png", Title = "临时文件",IsSelected = true,Row = 0,Column = 0},
                new DumpJunkItem() {IconPath = "/Assets/Icons/DumpFile.png", Title = "Dump文件",IsSelected = true,Row = 0,Column = 1},
                new ErrorReportJunkItem() {IconPath = "/Assets/Icons/ErrorReport.png", Title = "错误报告",IsSelected = true,Row = 1,Column = 0},
                new RecycleBinJunkItem() {IconPath = "/Assets/Icons/RecycleBin.png", Title = "回收站",IsSelected = true,Row = 1,Column = 1},
            };
        }
        public override async Task Analize()
        {
            // Skips a rescan once a nonzero size is known; a result of zero bytes lets the next
            // call scan again.
            if (FileSize.Bytes > 0)
            {
                return;
            }
            FileSize = new ByteSize(0);
            Subtitle = "正在扫描...";
            ParentSubtitle = "正在扫描...";
            IsNotScanning = false;
            Progress = 0;
            Log.Information("analize...");
            CleanHelper.PreviewSizeToBeFreed = new ByteSize(0);
            // The starting value is captured once so that each step sets the parent to original +
            // running total instead of adding the running total repeatedly. For example, starting
            // at 2 GB with totals of 1 GB and then 3 GB gives 3 GB and then 5 GB.
            var originalParentFileSize = ParentFileSize;
            foreach (var item in SystemJunkItems)
            {
                await item.Analize();
                // Integer division: with four items each step adds 100 / 4 = 25, reaching 100.
                Progress += (100 / SystemJunkItems.Count());
                FileSize = CleanHelper.PreviewSizeToBeFreed;
                ParentProgress += (25.0 / SystemJunkItems.Count());
                ParentFileSize = originalParentFileSize + CleanHelper.PreviewSizeToBeFreed;
            }
            SetSubtitle();
            IsNotScanning = true;
        }

        public override async Task ClearUp()
        {
            var confirmed = true;
            // Only a selected recycle bin triggers the confirmation; otherwise confirmed stays
            // true and cleaning proceeds.
            if (SystemJunkItems[3].IsSelected == true)
            {
                confirmed = MessageService.ShowDialog("回收站清理后不可恢复，确定清理吗？");
            }
            if (confirmed)
            {
                IsNotScanning = false;
                IsCleaning = true;
                Subtitle = "正在清理...";
                Progress = 0;
                var selectedCount = SystemJunkItems.Count(item => item.IsSelected);
                // For example, two selected items add 50 each; with none selected the step is 0
                // and the loop below cleans nothing.
                var unitsPercent = selectedCount > 0 ? 100 / selectedCount : 0;
                foreach (ViewModelBase item in SystemJunkItems)
                {
                    if (item.IsSelected)
                    {
                        // The size is read before cleaning because the item's ClearUp resets its
                        // own FileSize to zero.
                        var itemFileSize = item.FileSize;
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
            var totalSelectedSize = new ByteSize();
            foreach (var item in SystemJunkItems)
            {
                if (item.IsSelected)
                {
                    totalSelectedSize += item.FileSize;
                }
            }
            Subtitle = "已选择 " + ConvertUtil.ByteSizeToString(totalSelectedSize) + " 垃圾";
            // Both texts use the selected total, so items that are not selected do not count
            // toward either text.
            ParentSubtitle = "已发现 " + ConvertUtil.ByteSizeToString(totalSelectedSize) + " 可清理文件";
        }

        /// <summary>
        /// Navigates without a popup() check and selects the content entry at index 1.
        /// </summary>
        public override void navigateTo()
        {
            var window = Application.Current.MainWindow as MainWindow;
            window.viewModel.SelectedItem = window.viewModel.ContentItems[1];
        }
    }

    /// <summary>
    /// Analize clears the shared PreviewTempCleanList before previewing, and ClearUp deletes what
    /// that list holds and then empties it, so running ClearUp without a scan first has nothing to
    /// delete.
    /// </summary>
    public class TempJunkItem : ViewModelBase
    {
        public override async Task Analize()
        {
            var fileSize = new ByteSize();
            await Task.Run(() =>
            {
                CleanHelper.PreviewTempCleanList.Clear();
                // The lambda assigns the captured local, which is read only after the await so the
                // value is complete.
                fileSize = CleanHelper.PreviewTemp();
            });
            FileSize = fileSize;
        }


        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                CleanHelper.Clean(CleanHelper.PreviewTempCleanList);
                CleanHelper.PreviewTempCleanList.Clear();
            });
            // Sets the size to zero, which ClearUp in the parent relies on having read beforehand.
            FileSize = new ByteSize(0);
        }
    }

    /// <summary>
    /// Same scan-then-clean pattern, using the minidump list.
    /// </summary>
    public class DumpJunkItem : ViewModelBase
    {
        public override async Task Analize()
        {
            var fileSize = new ByteSize();
            await Task.Run(() =>
            {
                CleanHelper.PreviewMinidumpsCleanList.Clear();
                fileSize = CleanHelper.PreviewMinidumps();
            });
            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                CleanHelper.Clean(CleanHelper.PreviewMinidumpsCleanList);
                CleanHelper.PreviewMinidumpsCleanList.Clear();
            });
            FileSize = new ByteSize(0);
        }
    }
    /// <summary>
    /// Same scan-then-clean pattern, using the error report list.
    /// </summary>
    public class ErrorReportJunkItem : ViewModelBase
    {
        public override async Task Analize()
        {
            var fileSize = new ByteSize();
            await Task.Run(() =>
            {
                CleanHelper.PreviewErrorReportsCleanList.Clear();
                fileSize = CleanHelper.PreviewErrorReports();
            });
            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                CleanHelper.Clean(CleanHelper.PreviewErrorReportsCleanList);
                CleanHelper.PreviewErrorReportsCleanList.Clear();
            });
            FileSize = new ByteSize(0);
        }
    }
    /// <summary>
    /// Keeps no preview list: Analize only measures the bin, and ClearUp empties the whole bin
    /// whether or not a scan ran.
    /// </summary>
    public class RecycleBinJunkItem : ViewModelBase
    {
        public override async Task Analize()
        {
            var fileSize = new ByteSize();
            await Task.Run(() =>
            {
                fileSize = CleanHelper.PreviewTotalSizeRecycleBin();
            });
            FileSize = fileSize;
        }

        public override async Task ClearUp()
        {
            await Task.Run(() =>
            {
                CleanHelper.EmptyRecycleBin();
            });
            FileSize = new ByteSize(0);
        }
    }
}
