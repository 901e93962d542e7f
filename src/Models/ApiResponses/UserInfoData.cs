using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiResponses
{
    /// <summary>
    ///     用户信息数据模型
    /// </summary>
    public class UserInfoData
    {
        /// <summary>
        ///     用户ID
        /// </summary>
        [JsonPropertyName("userId")]
        public string? UserId { get; set; }
        /// <summary>
        ///     openId
        /// </summary>
        [JsonPropertyName("openId")]
        public string? OpenId { get; set; }
        /// <summary>
        ///     昵称
        /// </summary>
        [JsonPropertyName("nickName")]
        public string? NickName { get; set; }
        /// <summary>
        ///     头像
        /// </summary>
        [JsonPropertyName("avatarUrl")]
        public string? AvatarUrl { get; set; }
        /// <summary>
        ///     开始时间
        /// </summary>
        [JsonPropertyName("startTime")]
        public string? StartTime { get; set; }
        /// <summary>
        ///     截止时间
        /// </summary>
        [JsonPropertyName("endTime")]
        public string? EndTime { get; set; }
        /// <summary>
        ///     会员类型
        /// </summary>
        [JsonPropertyName("vipType")]
        public string? VipType { get; set; }
        /// <summary>
        ///     剩余次数，年度会员为-1
        /// </summary>
        [JsonPropertyName("leftCnt")]
        public long LeftCnt { get; set; }
    }
}
