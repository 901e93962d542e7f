using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PCOptimizer.Models.ApiResponses;
using PCOptimizer.Services;

namespace PCOptimizer.ViewModels
{
    public partial class VipPriceListViewModel : ObservableObject
    {
        public ObservableCollection<GoodsData> GoodsList { get; } = new();

        [ObservableProperty]
        private GoodsData? _selectedGoods;

        /// <summary>确认购买的商品</summary>
        public GoodsData? goods { get; private set; }

        public VipPriceListViewModel()
        {
            _ = LoadGoodsAsync();
        }

        private async Task LoadGoodsAsync()
        {
            try
            {
                foreach (GoodsData item in await OpenVipService.GetVipPriceList())
                {
                    GoodsList.Add(item);
                }
                SelectedGoods = GoodsList.FirstOrDefault();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }

        [RelayCommand]
        private void Confirm(Window window)
        {
            if (SelectedGoods == null)
            {
                return;
            }
            goods = SelectedGoods;
            window.DialogResult = true;
        }
    }
}
