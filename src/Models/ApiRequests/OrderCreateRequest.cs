using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiRequests
{
    /// <summary>
    ///     创建订单请求模型
    /// </summary>
    public class OrderCreateRequest
    {
        [JsonPropertyName("userId")] public string UserId { get; set; } = string.Empty;

        [JsonPropertyName("openId")] public string OpenId { get; set; } = string.Empty;

        [JsonPropertyName("skuId")] public int SkuId { get; set; }

        /// <summary>
        ///     会员类型
        /// </summary>
        [JsonPropertyName("vipType")]
        public int VipType { get; set; }
    }
}
