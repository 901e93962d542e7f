using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiResponses
{
    /// <summary>
    ///     API支付回调返回数据模型
    /// </summary>
    public class OrderPayCallbackData
    {
        /// <summary>
        ///     操作结果消息
        /// </summary>
        [JsonPropertyName("msg")]
        public string? Message { get; set; } = "success";
    }
}
