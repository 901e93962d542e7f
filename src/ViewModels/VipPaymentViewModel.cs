using System.Windows;
using System.Windows.Media.Imaging;
using PCOptimizer.Models.ApiRequests;
using PCOptimizer.Models.ApiResponses;
using PCOptimizer.Services;
using PCOptimizer.Utils;

namespace PCOptimizer.ViewModels
{
    /// <summary>
    /// 会员支付：创建订单，取得支付链接并显示为二维码，支付状态回调后上报服务器并刷新用户信息
    /// </summary>
    public class VipPaymentViewModel : ScanQrCodeBase
    {
        private GoodsData _goods = null!;
        private OrderCreateData _order = null!;

        // 回调交给原生 SDK，须保持引用以免被回收
        private SDK360.SDK360_PAYSTATUS_CALLBACK? _payStatusCallback;

        public override async Task Initialize(object? parameter = null)
        {
            _goods = (GoodsData)parameter!;
            _order = await OpenVipService.CreateOrder(new OrderCreateRequest
            {
                UserId = App.UserConfig.UserId,
                OpenId = App.UserConfig.OpenId,
                SkuId = _goods.SkuId,
                VipType = _goods.VipType
            });
            _payStatusCallback = OnPayStatus;
            Prompt = $"请扫码支付 {_order.OrderAmount} 元，开通{_goods.SkuName}";
            QrCodeImage = (await GetQrCode())!;
        }

        public override async Task<BitmapImage?> GetQrCode()
        {
            string? url = await OpenVipService.GetPaymentLinkAsync(_order, _goods, _payStatusCallback!);
            return url == null ? null : QrCodeGenerator.GenerateQrCode(url, 250, 250);
        }

        private void OnPayStatus(uint dwTicket, int iOderStatus, int iPayChanel)
        {
            Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                await OpenVipService.OrderPayCallback(new OrderPayCallbackRequest
                {
                    PayTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    OrderId = _order.OrderId,
                    UserId = App.UserConfig.UserId,
                    OpenId = App.UserConfig.OpenId,
                    VipType = _goods.VipType,
                    OrderAmount = (int)(_order.OrderAmount * 100),
                    PayType = iPayChanel,
                    OrderStatus = iOderStatus
                });
                if (Application.Current.MainWindow is MainWindow mainWindow)
                {
                    await mainWindow.getUserInfoAsync();
                    mainWindow.viewModel.RefreshUserInfo();
                }
            });
        }
    }
}
