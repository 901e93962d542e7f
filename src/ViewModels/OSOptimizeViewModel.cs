/*
 * Lets the user switch four Windows features (hibernation, system restore, Superfetch and error
 * reporting) on or off, and shows how much disk space each one uses. Analize asks each item for a
 * size preview once, sums the sizes into FileSize and moves ParentProgress forward in equal
 * shares. ClearUp asks for confirmation and then applies every item in turn: a toggled item calls
 * its Disable helper and an untoggled one calls its Enable helper. SetSubtitle and SetSubtitleI
 * build the "selected" and "found" size texts from the items' toggle state, and
 * SystemOptimizationItem keeps the toggle and its yes/no Description in step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Optimizer;
using PCOptimizer.Converters;
using PCOptimizer.Services;
using Serilog;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Application = System.Windows.Application;

namespace PCOptimizer.ViewModels
{
    public partial class OSOptimizeViewModel : ViewModelBase
    {
        public string ButtonText => "开启";
        public override async Task Analize()
        {
            // Once a scan has found a nonzero size, later calls return without scanning again; a
            // scan that found zero bytes runs again on the next call.
            if (FileSize.Bytes > 0)
            {
                return;
            }
            FileSize = new ByteSize(0);
            Subtitle = "正在扫描...";
            ParentSubtitle = "正在扫描...";
            Log.Information("analize...");
            foreach (SystemOptimizationItem item in OptimizationItems)
            {
                await item.Analize();
                FileSize += item.FileSize;
                // Each of the four items adds 25.0 / 4 = 6.25, so a full pass adds 25 to
                // ParentProgress; the double literal keeps the division from truncating.
                ParentProgress += (25.0 / OptimizationItems.Count());
            }

            SetSubtitle();
            Log.Information(FileSize.ToString());
        }

        public override async Task ClearUp()
        {
            // Items are applied only when the dialog returns true, in collection order, each
            // awaited before the next starts.
            if (MessageService.ShowDialog("清理后，您的登录密码将被清理，确定要清理吗？"))
            {
                foreach (SystemOptimizationItem i in OptimizationItems)
                {
                    await i.ClearUp();
                }
            }
        }

        /// <summary>
        /// The generated SetSubtitleICommand either flips the item whose Title matches (when
        /// popup() returns true) or only recomputes both subtitles without toggling anything.
        /// </summary>
        [RelayCommand]
        public void SetSubtitleI(string title)
        {
            if (popup())
            {
                // Only the first item with the given title is used; an unknown title changes
                // nothing.
                var item = OptimizationItems.FirstOrDefault(i => i.Title == title);
                if (item != null)
                {
                    // Setting IsToggled runs OnIsToggledChanged, which refreshes Description.
                    item.IsToggled = !item.IsToggled; // Toggle the value
                }
            }
            else
            {
                // Uses the same sums as SetSubtitle, e.g. sizes 4 GB, 1 GB, 0, 0 with only the
                // first toggled give 4 GB selected and 5 GB found.
                var clearSelectedSize = new ByteSize();
                var totalSize = new ByteSize();
                foreach (var item in OptimizationItems)
                {
                    if (item.IsToggled)
                    {
                        clearSelectedSize += item.FileSize;
                    }
                    totalSize += item.FileSize;
                }
                Subtitle = "已选择 " + ConvertUtil.ByteSizeToString(clearSelectedSize) + " 垃圾";
                ParentSubtitle = "已发现 " + ConvertUtil.ByteSizeToString(totalSize) + " 可清理项";
            }
        }

        public override void SetSubtitle()
        {
            var clearSelectedSize = new ByteSize();
            var totalSize = new ByteSize();
            foreach (var item in OptimizationItems)
            {
                if (item.IsToggled)
                {
                    clearSelectedSize += item.FileSize;
                }
                totalSize += item.FileSize;
            }
            Subtitle = "已选择 " + ConvertUtil.ByteSizeToString(clearSelectedSize) + " 垃圾";
            ParentSubtitle = "已发现 " + ConvertUtil.ByteSizeToString(totalSize) + " 可清理项";
        }

        /// <summary>
        /// Does nothing when popup() returns true; otherwise it selects the main window's content
        /// entry at index 4.
        /// </summary>
        public override void navigateTo()
        {
            if (popup())
            {
                return;
            }
            var window = Application.Current.MainWindow as MainWindow;
            window.viewModel.SelectedItem = window.viewModel.ContentItems[4];
        }

        /// <summary>
        /// This order is the order in which Analize and ClearUp visit the items; all start
        /// untoggled, so a ClearUp with nothing toggled calls every Enable helper.
        /// </summary>
        public ObservableCollection<SystemOptimizationItem> OptimizationItems { get; } = new ObservableCollection<SystemOptimizationItem>
        {
            new HibernateDisabledItem {IconPath = "/Assets/Icons/HibernateDisabled.png", Title = "禁用休眠",IsToggled = false},
            new SystemRestoreItem() {IconPath = "/Assets/Icons/RestoreDisabled.png", Title = "禁用系统还原",IsToggled = false},
            new SuperfetchItem() {IconPath = "/Assets/Icons/PreloadDisabled.png", Title = "禁用预加载",IsToggled = false},
            new ErrorReportingItem() {IconPath = "/Assets/Icons/ErrorReport.png", Title = "禁用错误报告",IsToggled = false}
        };
    }

    /// <summary>
    /// Analize stores the helper's size preview, and ClearUp applies the current toggle. The method
    /// bodies contain no await, so both run synchronously on the caller's thread.
    /// </summary>
    public class HibernateDisabledItem : SystemOptimizationItem
    {
        public override async Task Analize()
        {
            FileSize = OptimizeHelper.PreviewHibernateSize();
        }

        public override async Task ClearUp()
        {
            if (IsToggled)
            {
                Utilities.DisableHibernation();
            }
            else
            {
                Utilities.EnableHibernation();
            }
        }
    }
    /// <summary>
    /// Same pattern as the hibernation item, using the system restore helpers.
    /// </summary>
    public class SystemRestoreItem : SystemOptimizationItem
    {
        public override async Task Analize()
        {
            FileSize = OptimizeHelper.PreviewSystemRestoreSize();
        }

        public override async Task ClearUp()
        {
            if (IsToggled)
            {
                OptimizeHelper.DisableSystemRestore();
            }
            else
            {
                OptimizeHelper.EnableSystemRestore();
            }
        }
    }
    /// <summary>
    /// Same pattern, using the Superfetch helpers.
    /// </summary>
    public class SuperfetchItem : SystemOptimizationItem
    {
        public override async Task Analize()
        {
            FileSize = OptimizeHelper.PreviewSuperfetchSize();
        }
        public override async Task ClearUp()
        {
            if (IsToggled)
            {
                OptimizeHelper.DisableSuperfetch();
            }
            else
            {
                OptimizeHelper.EnableSuperfetch();
            }
        }
    }
    /// <summary>
    /// Same pattern, using the error reporting helpers.
    /// </summary>
    public class ErrorReportingItem : SystemOptimizationItem
    {
        public override async Task Analize()
        {
            FileSize = OptimizeHelper.PreviewErrorReportSize();
        }

        public override async Task ClearUp()
        {
            if (IsToggled)
            {
                OptimizeHelper.DisableErrorReporting();
            }
            else
            {
                OptimizeHelper.EnableErrorReporting();
            }
        }
    }
    public partial class SystemOptimizationItem: ViewModelBase
    {
        /// <summary>
        /// Generates the IsToggled property with change notification and the OnIsToggledChanged
        /// hook below.
        /// </summary>
        [ObservableProperty]
        private bool _isToggled;
        /// <summary>
        /// Computed from IsToggled with no backing field, returning "是" when toggled and "否"
        /// otherwise.
        /// </summary>
        public string Description
        {
            get
            {
                if(IsToggled == false)
                {
                    return "否";
                }
                return "是";
            }
        }
        /// <summary>
        /// Because Description has no field of its own, this notification is the only thing that
        /// makes bindings to it update.
        /// </summary>
        partial void OnIsToggledChanged(bool value)
        {
            OnPropertyChanged(nameof(Description));
        }
    }
}
