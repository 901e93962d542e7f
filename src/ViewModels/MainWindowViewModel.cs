/*
 * Builds the main window's navigation list: a Dashboard entry first, then the five pages from
 * GenerateContentItems. Each entry pairs a view type with a view model resolved from
 * App.ServiceProvider. The initial selection is the entry whose Name matches startupPage, or
 * Dashboard. Login state, VIP state and avatar are mirrored from App.UserConfig at construction
 * and again in RefreshUserInfo.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using PCOptimizer.Views;

namespace PCOptimizer.ViewModels
{
    public partial class MainWindowViewModel : ObservableObject
    {
        private ContentItem _selectedItem;
        private string _avatar { get; set; } = "Assets/Icons/DefaultAvatar.png";
        /// <summary>
        /// Plain auto-properties: changes made after binding raise no notification.
        /// </summary>
        public bool ControlsEnabled { get; set; } = true;

        public MainWindowViewModel(string startupPage)
        {
            ContentItems = new ObservableCollection<ContentItem>
            {
                new ContentItem("Dashboard", "首页","Assets/Icons/Dashboard.png", typeof(Dashboard), App.ServiceProvider.GetService<DashboardViewModel>())
            };
            IsLogged = App.UserConfig.IsLoggin;
            IsVip = App.UserConfig.IsVip;
            if (!String.IsNullOrEmpty(App.UserConfig.AvatarUrl))
            {
                Avatar = App.UserConfig.AvatarUrl;
            }

            // GenerateContentItems is a lazy iterator, so its view models are resolved here as it
            // is enumerated; each view is still created only on its first Content read.
            foreach (var item in GenerateContentItems())
                ContentItems.Add(item);
            // The match ignores case, so "systemcleanup" selects SystemCleanup. A null or unknown
            // name falls back to Dashboard, and First cannot throw because Dashboard was added
            // above.
            SelectedItem = ContentItems.FirstOrDefault(di =>
                               string.Equals(di.Name, startupPage, StringComparison.CurrentCultureIgnoreCase)) ??
                           ContentItems.First();

        }

        /// <summary>
        /// Called after the login state may have changed. An empty AvatarUrl leaves the previous
        /// avatar in place rather than restoring the default.
        /// </summary>
        public void RefreshUserInfo()
        {
            IsLogged = App.UserConfig.IsLoggin;
            IsVip = App.UserConfig.IsVip;
            if (!String.IsNullOrEmpty(App.UserConfig.AvatarUrl))
            {
                Avatar = App.UserConfig.AvatarUrl;
            }
        }


        public ObservableCollection<ContentItem> ContentItems { get; }
        public ContentItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        private bool _isLogged { get; set; }

        public bool IsLogged
        {
            get => _isLogged;
            set
            {
                if (_isLogged != value)
                {
                    _isLogged = value;
                    OnPropertyChanged(nameof(IsLogged));
                }
            }
        }
        private bool _isVip { get; set; }
        public bool IsVip
        {
            get => _isVip;
            set
            {
                if (_isVip != value)
                {
                    _isVip = value;
                    OnPropertyChanged(nameof(IsVip));
                }
            }
        }
        public string Avatar
        {
            get => _avatar;
            set
            {
                if (_avatar != value)
                {
                    _avatar = value;
                    OnPropertyChanged(nameof(Avatar));
                }
            }
        }
        public int SelectedIndex { get; set; }

        /// <summary>
        /// The order of the yield statements sets the menu order after Dashboard.
        /// </summary>
        private IEnumerable<ContentItem> GenerateContentItems()
        {
            yield return new ContentItem("SystemCleanup", "系统垃圾清理", "Assets/Icons/SystemCleanup.png", typeof(SystemCleanup), App.ServiceProvider.GetService<SystemCleanupViewModel>());
            yield return new ContentItem("BroswerCleanService", "浏览器清理", "Assets/Icons/BroswerCleanService.png", typeof(BroswerCleanService), App.ServiceProvider.GetService<BroswerCleanViewModel>());
            yield return new ContentItem("StartupSettingService", "启动项清理", "Assets/Icons/StartupSettingService.png", typeof(StartupSettingService), App.ServiceProvider.GetService<StartupSettingViewModel>());
            yield return new ContentItem("OSOptimizeService", "系统设置优化", "Assets/Icons/OSOptimizeService.png", typeof(OSOptimizeService), App.ServiceProvider.GetService<OSOptimizeViewModel>());
            yield return new ContentItem("PersonalizedServices", "人工定制服务", "Assets/Icons/PersonalizedServices.png", typeof(PersonalizedServices), App.ServiceProvider.GetService<HumanServicesViewModel>());
        }
    }
}
