/*
 * Groups four cleanup view models, resolved from App.ServiceProvider, into one dashboard. Each
 * child gets an icon, a title, a grid cell and a selected state, and is added to CleanupItems in
 * this order: system, browser, startup, OS. Analize zeroes every size, awaits each selected
 * child's Analize in turn, sums their FileSize and moves progress on by 25 per step. SetSubtitle
 * recomputes the selected total without rescanning, and ClearUp awaits each selected child's
 * ClearUp in sequence. IsNotScanning is stored inverted in _isScanning, and ButtonText is derived
 * from it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Optimizer;
using Serilog;

namespace PCOptimizer.ViewModels
{
    public partial class DashboardViewModel : ViewModelBase
    {
        [ObservableProperty]
        private bool _ifScan;
        /// <summary>
        /// Inverse view of _isScanning. The setter acts only when the value actually changes, which
        /// is when _isScanning equals the incoming value. It also raises ButtonText, because that
        /// text is computed from this property.
        /// </summary>
        public bool IsNotScanning
        {
            get => !this._isScanning;
            set
            {
                if (this._isScanning == value)
                {
                    this._isScanning = !value;
                    OnPropertyChanged(nameof(IsNotScanning));
                    OnPropertyChanged(nameof(ButtonText));
                }
            }
        }

        public string ButtonText
        {
            get
            {
                if (IsNotScanning)
                {
                    return "立即扫描";
                }
                else
                {
                    return "正在扫描";
                }
            }
        }
        private bool _isScanning;

        public SystemCleanupViewModel SystemCleanupViewModel { get; set; }

        public BroswerCleanViewModel BroswerCleanViewModel { get; set; }

        public OSOptimizeViewModel OSOptimizeViewModel { get; set; }

        public StartupSettingViewModel StartupItemsViewModel { get; set; }


        [ObservableProperty]
        private ByteSize _selectedFileSize = new ByteSize(0);
        /// <summary>
        /// List order matters: Analize computes progress from each item's index, assuming four
        /// entries at 25 each.
        /// </summary>
        public ObservableCollection<ViewModelBase> CleanupItems { get; set; } =
            new ObservableCollection<ViewModelBase>();

        public DashboardViewModel()
        {
            // Each child must be registered with the service provider; GetService returns null
            // otherwise, and the next line would throw.
            SystemCleanupViewModel = App.ServiceProvider.GetService<SystemCleanupViewModel>();
            SystemCleanupViewModel.IconPath = "/Assets/Icons/SystemCleanupBig.png";
            SystemCleanupViewModel.Title = "系统垃圾清理";
            SystemCleanupViewModel.ParentSubtitle = "请选择清理";
            SystemCleanupViewModel.IsSelected = true;
            SystemCleanupViewModel.Row = 0;
            SystemCleanupViewModel.Column = 0;
            CleanupItems.Add(SystemCleanupViewModel);

            BroswerCleanViewModel = App.ServiceProvider.GetService<BroswerCleanViewModel>();
            BroswerCleanViewModel.IconPath = "/Assets/Icons/BroswerCleanServiceBig.png";
            BroswerCleanViewModel.Title = "浏览器清理";
            BroswerCleanViewModel.ParentSubtitle = "请选择清理";
            BroswerCleanViewModel.IsSelected = true;
            BroswerCleanViewModel.Row = 0;
            BroswerCleanViewModel.Column = 1;
            CleanupItems.Add(BroswerCleanViewModel);

            StartupItemsViewModel = App.ServiceProvider.GetService<StartupSettingViewModel>();
            StartupItemsViewModel.IconPath = "/Assets/Icons/StartupSettingServiceBig.png";
            StartupItemsViewModel.Title = "启动项清理";
            StartupItemsViewModel.ParentSubtitle = "请选择清理";
            StartupItemsViewModel.IsSelected = true;
            StartupItemsViewModel.Row = 1;
            StartupItemsViewModel.Column = 0;
            CleanupItems.Add(StartupItemsViewModel);

            OSOptimizeViewModel = App.ServiceProvider.GetService<OSOptimizeViewModel>();
            OSOptimizeViewModel.IconPath = "/Assets/Icons/OSOptimizeServiceBig.png";
            OSOptimizeViewModel.Title = "系统设置优化";
            OSOptimizeViewModel.ParentSubtitle = "请选择清理";
            OSOptimizeViewModel.IsSelected = true;
            OSOptimizeViewModel.Row = 1;
            OSOptimizeViewModel.Column = 1;
            CleanupItems.Add(OSOptimizeViewModel);
        }

        /// <summary>
        /// Every child is zeroed before scanning, so unselected children report 0 afterwards.
        /// </summary>
        public override async Task Analize()
        {
            SystemCleanupViewModel.FileSize = new ByteSize(0);
            BroswerCleanViewModel.FileSize = new ByteSize(0);
            StartupItemsViewModel.FileSize = new ByteSize(0);
            OSOptimizeViewModel.FileSize = new ByteSize(0);
            IfScan = true;
            IsNotScanning = false;
            FileSize = new ByteSize(0);
            ParentFileSize = new ByteSize(0);
            SelectedFileSize = FileSize;
            ParentProgress = 0;
            Subtitle = "正在扫描...";
            Log.Information("analize...");

            // The children are awaited one after another. If one throws, the loop stops and
            // IsNotScanning stays false.
            for (int i = 0; i < CleanupItems.Count; i++)
            {
                var item = CleanupItems[i];
                if (item.IsSelected)
                {
                    await item.Analize();
                    this.FileSize += item.FileSize;
                    ParentFileSize = FileSize;
                    ButtonProgress += 25;
                    ParentProgress = 25 * (i + 1);
                }

            }
            ParentProgress = 100;
            ParentFileSize = FileSize;
            IsNotScanning = true;
            SelectedFileSize = FileSize;
            Subtitle = "已选择：" + SelectedFileSize.ToString() + "垃圾";
        }

        /// <summary>
        /// Sums the sizes from the last scan of the currently selected children. Deselecting a
        /// child after a scan therefore drops its size from the subtitle without rescanning.
        /// SelectedFileSize is not updated here.
        /// </summary>
        public override void SetSubtitle()
        {
            ByteSize selectedSize = new ByteSize(0);
            foreach (var item in CleanupItems)
            {
                if (item.IsSelected)
                {
                    selectedSize += item.FileSize;
                }
            }
            Subtitle = "已选择 " + Converters.ConvertUtil.ByteSizeToString(selectedSize) + " 垃圾";
        }

        /// <summary>
        /// Only selected children are cleaned, sequentially. This method resets none of the
        /// dashboard's own sizes or subtitle.
        /// </summary>
        public override async Task ClearUp()
        {
            foreach (var item in CleanupItems)
            {
                if (item.IsSelected)
                {
                    await item.ClearUp();
                }
            }

        }

    }
}
