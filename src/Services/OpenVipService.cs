/*
 * Drives the VIP purchase path. Modal price-list and QR-code payment dialogs are shown over the
 * main window, with its mask displayed for the duration. Backend calls go through ApiService for
 * goods, order creation, payment callback and user info, and each throws when the reply is
 * unsuccessful or carries no data. The order is then handed to a native library through P/Invoke.
 * The three structs are passed by reference, so their field order, Pack = 1 and SizeConst buffer
 * lengths must match the native layout exactly.
 */
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using PCOptimizer.Helpers;
using PCOptimizer.Models.ApiRequests;
using PCOptimizer.Models.ApiResponses;
using PCOptimizer.ViewModels;

namespace PCOptimizer.Services
{
    // 定义 C 结构体以与 SDK 兼容
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct OderRequest
    {
        /// <summary>
        /// GetPaymentLinkAsync fills this with Marshal.SizeOf(OderRequest), so adding or resizing
        /// any field changes the value sent.
        /// </summary>
        public uint dwSize;

        /// <summary>
        /// ByValTStr with Unicode marshals an inline buffer of 40 UTF-16 characters including the
        /// terminator, so longer text is cut to 39 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszOrderId;

        public uint dwAmount;

        /// <summary>
        /// Receives DateTime.ToBinary(), a 64-bit value packing ticks and Kind, not a Unix
        /// timestamp.
        /// </summary>
        public long tOrderCreateTime;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszUserId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszProductId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 400)]
        public string wszProductDescription;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszAttach;

        /// <summary>
        /// GetPaymentLinkAsync leaves this and the other deduction fields at zero.
        /// </summary>
        public uint dwDeductionType;

        public uint dwDeductionAmount;

        public uint dwDeductionPeriod;

        public long tFirstDeductionTime;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string wszContractNotify;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct EnvInfo
    {
        public uint dwSize;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszAppId;

        public ulong u64Qid;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct OderResponse
    {
        public uint dwSize;

        public uint dwTicket;

        public uint nErrno;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszMsg;

        /// <summary>
        /// GetPaymentLinkAsync returns this buffer as the payment link on success.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
        public string wszQrCode;

        public uint dwAmount;

        public long tExpireTime;

        public uint dwLive;
    }

    public class SDK360
    {
        // P/Invoke 声明
        private const string SDK_DLL = "SDK360/360Lysdk64.dll";

        [DllImport(SDK_DLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SDK360_Init(ref EnvInfo pEnvInfo);

        [DllImport(SDK_DLL, CallingConvention = CallingConvention.StdCall)]
        public static extern int SDK360_UnInit();

        /// <summary>
        /// The native call fills orderResponse in place. The callback delegate must stay referenced
        /// by the caller as long as native code may invoke it, because the marshaller keeps it
        /// alive only for the duration of this call.
        /// </summary>
        [DllImport(SDK_DLL, CallingConvention = CallingConvention.StdCall)]
        public static extern uint SDK360_Pay(ref OderRequest orderRequest,
                                             ref OderResponse orderResponse,
                                             SDK360_PAYSTATUS_CALLBACK? fnPayStatusCallBack);

        [DllImport(SDK_DLL, CallingConvention = CallingConvention.StdCall)]
        public static extern int SDK360_CancelPay(uint dwTicket);

        // 回调委托定义
        public delegate void SDK360_PAYSTATUS_CALLBACK(uint dwTicket, int iOderStatus, int iPayChanel);
    }

    public static class OpenVipService
    {
        /// <summary>
        /// Throws before showing the mask when the main window is not a MainWindow. The finally
        /// block hides the mask even if building or showing the dialog throws.
        /// </summary>
        public static GoodsData? ShowVipPriceDialog()
        {
            if (Application.Current.MainWindow is not MainWindow mainWindow)
                throw new InvalidOperationException("MainWindow is not set.");
            try
            {
                mainWindow.ShowMask();

                VipPriceListViewModel viewModel = new();

                VipPriceListWindow dialog = new()
                {
                    Owner = mainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = viewModel,
                };

                // ShowDialog returns bool?, so both false and null map to no selection.
                return dialog.ShowDialog() == true
                    ? viewModel.goods
                    : null;
            }
            finally
            {
                mainWindow.HideMask();
            }
        }

        /// <summary>
        /// The view model is awaited after the mask is shown, so the mask covers loading; a failed
        /// load still reaches finally.
        /// </summary>
        public static async Task<bool> ShowVipPaymentDialog(GoodsData goods)
        {
            if (Application.Current.MainWindow is not MainWindow mainWindow)
                throw new InvalidOperationException("MainWindow is not set.");
            try
            {
                mainWindow.ShowMask();

                var viewModel = await ScanQrCodeBase.CreateAsync<VipPaymentViewModel>(goods);

                ScanQrCodeWindow dialog = new()
                {
                    Owner = mainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = viewModel,
                };

                return dialog.ShowDialog() == true;
            }
            finally
            {
                mainWindow.HideMask();
            }
        }

        public static async Task<List<GoodsData>> GetVipPriceList()
        {
            // Posts with no body.
            ApiResponse<GoodsDataResponse>? response = await ApiService.PostAsync<object, GoodsDataResponse>("cleaner/goods/goodsList");
            if (response is { IsSuccess: true, Data: not null })
            {
                // This can be null when the reply lacks goodsDTOList.
                return response.Data.GoodsList;
            }
            throw new Exception($"获取列表失败: {response!.Message} (Code: {response.Code})");
        }

        /// <summary>
        /// Unwraps the OrderDto envelope and returns the inner order.
        /// </summary>
        public static async Task<OrderCreateData> CreateOrder(OrderCreateRequest request)
        {
            ApiResponse<OrderDto>? response = await ApiService.PostAsync<object, OrderDto>(
                "cleaner/order/create",
                request);
            if (response is { IsSuccess: true, Data: not null })
            {
                return response.Data.OrderDTO;
            }

            throw new Exception($"创建订单失败: {response!.Message} (Code: {response.Code})");
        }

        public static async Task<OrderPayCallbackData> OrderPayCallback(OrderPayCallbackRequest request)
        {
            _ = JsonSerializer.Serialize(request);
            ApiResponse<OrderPayCallbackData>? response = await ApiService.PostAsync<object, OrderPayCallbackData>("cleaner/order/pay/callback", request);
            if (response is { IsSuccess: true, Data: not null })
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                });

                return response.Data;
            }

            // Dispatcher.Invoke blocks until the message box is closed, so the exception below is
            // thrown only after the user dismisses it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBox.Show($"订单查询失败: {response!.Message} (Code: {response.Code})");
            });

            throw new Exception($"订单查询失败: {response!.Message} (Code: {response.Code})");
        }

        /// <summary>
        /// The user id travels in the query string as "userId=" plus the value, with a null body.
        /// </summary>
        public static async Task<UserInfoData> GetUserInfo(string userId)
        {
            ApiResponse<UserInfoData>? response = await ApiService.PostAsync<object, UserInfoData>(
                "cleaner/user/query/id",
                null,
                "userId="+userId);

            if (response is { IsSuccess: true, Data: not null })
            {
                return response.Data;
            }
            else
            {
                // Called without the dispatcher, unlike OrderPayCallback, so this relies on the
                // method resuming on the UI thread.
                MessageBox.Show($"获取用户信息失败，请重新登录");

                throw new Exception($"获取用户信息失败: {response!.Message} (Code: {response.Code})");
            }
        }

        public static async Task<string?> GetPaymentLinkAsync(
        OrderCreateData order,
        GoodsData goods,
        SDK360.SDK360_PAYSTATUS_CALLBACK payStatusCallback)
        {
            // The blocking native call runs on a pool thread, and UI work goes back through the
            // dispatcher. The amount is scaled to hundredths and truncated: 12.5 gives 1250, and
            // 12.345 gives 1234. A negative or oversized amount makes the decimal-to-uint cast
            // throw OverflowException.
            return await Task.Run(() =>
            {
                // 构建支付请求
                OderRequest request = new()
                {
                    dwSize = (uint)Marshal.SizeOf(typeof(OderRequest)),
                    wszOrderId = order.OrderId,
                    dwAmount = (uint)(order.OrderAmount * 100),
                    tOrderCreateTime = order.CreateTime.ToBinary(),
                    wszUserId = order.UserId,
                    wszProductId = goods.SkuId.ToString(),
                    wszProductDescription = goods.SkuName
                };

                // Starts zeroed, and the native call writes its fields through the reference.
                OderResponse response = new();

                // 调用支付接口
                uint result = SDK360.SDK360_Pay(ref request, ref response, payStatusCallback);

                // Success needs both a nonzero return and nErrno of 0; any other combination takes
                // the error branch and reports wszMsg.
                if (result != 0 && response.nErrno == 0)
                {
                    var payUrl = response.wszQrCode;
                    Console.WriteLine("订单创建成功，支付链接：" + payUrl);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                    });

                    return payUrl;
                }
                else
                {
                    var errorMsg = response.wszMsg;
                    Console.WriteLine("订单创建失败: " + errorMsg);

                    // Invoke waits for the box to close, so the returned task completes only after
                    // the user dismisses it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show("订单创建失败: " + errorMsg);
                    });

                    return null;
                }
            });
        }

        /// <summary>
        /// A return of 0 counts as success here. The outcome is only written to the console, never
        /// returned or thrown.
        /// </summary>
        public static void CancelPay(uint ticket)
        {
            var ret = SDK360.SDK360_CancelPay(ticket);
            if (ret == 0)
                Console.WriteLine("订单取消成功");
            else
                Console.WriteLine("订单取消失败");
        }
    }
}
