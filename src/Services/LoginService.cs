using PCOptimizer.Helpers;
using PCOptimizer.Models.ApiResponses;

namespace PCOptimizer.Services
{
    public static class LoginService
    {
        /// <summary>弹出微信扫码登录窗口，登录或退出登录后返回 true</summary>
        public static bool ShowDialog()
        {
            return MessageService.ShowOverMask(new LoginWindow());
        }

        /// <summary>取得该 state 的微信登录链接</summary>
        public static async Task<string> WxLoginAsync(string state)
        {
            ApiResponse<WxLoginData>? response = await ApiService.PostAsync<object, WxLoginData>("cleaner/wx/login", null, "state=" + Uri.EscapeDataString(state));
            if (response is { IsSuccess: true, Data: not null })
            {
                return response.Data.LoginUrl;
            }
            throw new Exception($"获取登录链接失败: {response!.Message} (Code: {response.Code})");
        }

        /// <summary>该 state 已扫码时返回用户信息，否则返回 null</summary>
        public static async Task<UserInfoData?> GetUserInfoAsync(string state)
        {
            ApiResponse<UserInfoData>? response = await ApiService.PostAsync<object, UserInfoData>("cleaner/user/query/state", null, "state=" + Uri.EscapeDataString(state));
            return response is { IsSuccess: true } ? response.Data : null;
        }
    }
}
