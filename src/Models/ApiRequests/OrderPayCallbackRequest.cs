using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiRequests
{
    /// <summary>
    ///     订单支付回调请求模型
    /// </summary>
    public class OrderPayCallbackRequest
    {
        [JsonPropertyName("payTime")] public long PayTime { get; set; }

        /// <summary>
        ///     订单ID
        /// </summary>
        [JsonPropertyName("orderId")]
        public string OrderId { get; set; } = string.Empty;

        /// <summary>
        ///     用户ID
        /// </summary>
        [JsonPropertyName("userId")]
        public string UserId { get; set; } = string.Empty;
        
        /// <summary>
        ///     openId
        /// </summary>
        [JsonPropertyName("openId")]
        public string OpenId { get; set; } = string.Empty;

        /// <summary>
        ///     支付完商品类型 0:vip 1 : cleaner
        /// </summary>
        [JsonPropertyName("vipType")]
        public int VipType { get; set; }

        /// <summary>
        ///     订单类型 0:double优惠 1:detail明细商品
        /// </summary>
        [JsonPropertyName("orderType")]
        public int OrderType { get; set; }

        /// <summary>
        ///     支付金额
        /// </summary>
        [JsonPropertyName("orderAmount")]
        public int OrderAmount { get; set; }

        /// <summary>
        ///     改订单是哪个方式支付的 1:微信支付 2:支付宝支付
        /// </summary>
        [JsonPropertyName("payType")]
        public int PayType { get; set; }

        /// <summary>
        ///     订单状态 1:待支付 2:支付成功 3:取消支付 4:退款成功
        /// </summary>
        [JsonPropertyName("orderStatus")]
        public int OrderStatus { get; set; }
    }
}
