using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace PCOptimizer.ViewModels
{
    /// <summary>
    /// 各清理页面与其清理项的基类：首页卡片显示的内容、分析与清理命令，以及首页共用的扫描进度
    /// </summary>
    public abstract partial class ViewModelBase : ObservableObject
    {
        // 首页扫描按钮的宽度，进度条按比例填满它
        private const double ScanButtonWidth = 200;

        [ObservableProperty]
        private string _iconPath = "";

        [ObservableProperty]
        private string _title = "";

        [ObservableProperty]
        private string _subtitle = "";

        [ObservableProperty]
        private string _parentSubtitle = "";

        [ObservableProperty]
        private bool _isSelected;

        [ObservableProperty]
        private int _row;

        [ObservableProperty]
        private int _column;

        [ObservableProperty]
        private ByteSize _fileSize;

        [ObservableProperty]
        private double _buttonProgress;

        private static double _parentProgress;
        private static ByteSize _parentFileSize;

        public static event EventHandler<PropertyChangedEventArgs>? StaticPropertyChanged;

        public static double ParentProgress
        {
            get => _parentProgress;
            set
            {
                _parentProgress = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ParentProgress)));
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ParentProgressWidth)));
            }
        }

        public static double ParentProgressWidth => ScanButtonWidth * Math.Min(ParentProgress, 100) / 100;

        public static ByteSize ParentFileSize
        {
            get => _parentFileSize;
            set
            {
                _parentFileSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ParentFileSize)));
            }
        }

        [RelayCommand]
        public virtual Task Analize()
        {
            return Task.CompletedTask;
        }

        [RelayCommand]
        public virtual Task ClearUp()
        {
            return Task.CompletedTask;
        }

        [RelayCommand]
        public virtual void SetSubtitle()
        {
        }

        [RelayCommand]
        public virtual void navigateTo()
        {
        }

        /// <summary>未登录时弹出登录，非会员时弹出开通会员；弹出了返回 true</summary>
        public static bool popup()
        {
            return LoginViewModel.popup();
        }
    }
}
