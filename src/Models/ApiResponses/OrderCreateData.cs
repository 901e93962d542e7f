/*
 * Models the order-creation reply. The JSON nests the order inside an "orderDTO" object, so
 * OrderDto is the deserialization target and CreateOrder returns its inner OrderCreateData.
 * GetPaymentLinkAsync later reads OrderId, UserId, OrderAmount and CreateTime from it. String
 * fields default to empty, except PayTime, which stays null when absent.
 */
using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiResponses
{
    public class OrderDto
    {
        [JsonPropertyName("orderDTO")] public OrderCreateData OrderDTO { get; set; }
    }


    /// <summary>
    ///     订单创建返回数据模型
    /// </summary>
    public class OrderCreateData
    {
        [JsonPropertyName("id")] public long? Id { get; set; }

        [JsonPropertyName("orderId")] public string OrderId { get; set; } = string.Empty;

        [JsonPropertyName("userId")] public string UserId { get; set; } = string.Empty;

        [JsonPropertyName("orderType")] public string OrderType { get; set; } = string.Empty;

        [JsonPropertyName("vipType")] public string VipType { get; set; } = string.Empty;

        [JsonPropertyName("payTime")] public string PayTime { get; set; }

        [JsonPropertyName("orderAmount")] public decimal OrderAmount { get; set; }

        [JsonPropertyName("payType")] public string PayType { get; set; } = string.Empty;

        [JsonPropertyName("orderStatus")] public int OrderStatus { get; set; }

        /// <summary>
        /// System.Text.Json expects these as ISO 8601 strings; any other text format makes
        /// deserialization of the whole reply throw.
        /// </summary>
        [JsonPropertyName("createTime")] public DateTime CreateTime { get; set; }

        [JsonPropertyName("updateTime")] public DateTime UpdateTime { get; set; }
    }
}
