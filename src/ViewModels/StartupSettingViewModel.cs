/*
 * Manages the list of programs that run at startup. The list is loaded from StartupHelper, each
 * item carries a RemoveFlag checkbox, and a select-all flag follows those flags.
 * RemoveStartupItems backs the entries up, removes the flagged ones and reloads the list.
 * RestoreStartupItems brings the backup back, which gives a single undo step that UndoEnabled
 * tracks.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Optimizer;
using Serilog;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Application = System.Windows.Application;

namespace PCOptimizer.ViewModels
{
    public partial class StartupSettingViewModel: ViewModelBase
    {
        [ObservableProperty]
        private ObservableCollection<StartupItem> _startupItems = new();

        [ObservableProperty]
        private StartupItem _selectedStartupItem;

        [ObservableProperty]
        private bool _undoEnabled = false;

        [ObservableProperty]
        private bool _isAllSelected = false;

        public string ButtonText => "禁止启动";

        /// <summary>
        /// The body contains no await, so the list is fully reloaded by the time the method
        /// returns, even when a caller does not await it. The select-all flag is reset after each
        /// reload.
        /// </summary>
        public async Task refreshStartupItems()
        {
            StartupItems.Clear();
            foreach (StartupItem item in StartupHelper.GetStartupItems())
            {
                StartupItems.Add(item);
            }
            IsAllSelected = false;
        }
        /// <summary>
        /// Clears the select-all flag first, so it stays unchecked when popup() returns true and
        /// nothing is changed.
        /// </summary>
        public void SelectAll(bool isChecked)
        {
            IsAllSelected = false;
            if (popup())
            {
                return;
            }
            foreach (var item in StartupItems)
            {
                item.RemoveFlag = isChecked;
                // Raises the event declared below, with the item itself as the sender.
                PropertyChanged?.Invoke(item, new PropertyChangedEventArgs(nameof(StartupItem.RemoveFlag)));
            }
            IsAllSelected = isChecked;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void UpdateIsAllSelected()
        {
            // All returns true for an empty list, so the flag becomes true when there are no
            // startup items.
            IsAllSelected = StartupItems.All(item => item.RemoveFlag);
        }
        /// <summary>
        /// The backup is taken before any removal so that RestoreStartupItems can undo this whole
        /// batch.
        /// </summary>
        [RelayCommand]
        private void RemoveStartupItems()
        {
            if (popup())
            {
                return;
            }
            StartupHelper.BackupStartupItems();
            UndoEnabled = true;
            foreach (var item in StartupItems)
            {
                Log.Information("{Name} - {FileLocation} - {RemoveFlag}", item.Name, item.FileLocation, item.RemoveFlag);
                if (item.RemoveFlag == true)
                {
                    item.Remove();
                }
            }
            refreshStartupItems();
        }

        public override async Task Analize()
        {
            Subtitle = "正在扫描...";
            ParentSubtitle = "正在扫描...";
            refreshStartupItems();
            // The count reflects the reloaded list because refreshStartupItems finishes
            // synchronously.
            Subtitle = "共" + StartupItems.Count().ToString() + "启动项";
            ParentSubtitle = "共" + StartupItems.Count().ToString() + "启动项";
        }

        public override void SetSubtitle()
        {
            // Updates only Subtitle; ParentSubtitle keeps the total count set by Analize.
            var selectedCount = StartupItems.Count(item => item.RemoveFlag);
            Subtitle = "已选择 " + selectedCount.ToString() + " 启动项";
        }

        public override void navigateTo()
        {
            if (popup())
            {
                return;
            }
            var window = Application.Current.MainWindow as MainWindow;
            window.viewModel.SelectedItem = window.viewModel.ContentItems[3];
        }

        [RelayCommand]
        private void LocateFile(StartupItem item)
        {
            if (item != null)
            {
                item.LocateFile();
            }
        }

        /// <summary>
        /// Restores from the last backup, reloads the list and turns undo off again until the next
        /// removal.
        /// </summary>
        [RelayCommand]
        private void RestoreStartupItems()
        {
            StartupHelper.RestoreStartupItems();
            refreshStartupItems();
            UndoEnabled = false;
        }
    }
}
