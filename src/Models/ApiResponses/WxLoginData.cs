/*
 * Carries the login URL returned under the JSON key loginUrl.
 */
using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiResponses
{
    public class WxLoginData
    {
        [JsonPropertyName("loginUrl")] public string LoginUrl { get; set; }
    }
}
