using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace PCOptimizer.Helpers
{
    /// <summary>
    ///     账号与订单服务器的统一返回格式
    /// </summary>
    public class ApiResponse<T>
    {
        [JsonPropertyName("code")] public int Code { get; set; }

        [JsonPropertyName("msg")] public string? Message { get; set; }

        [JsonPropertyName("data")] public T? Data { get; set; }

        public bool IsSuccess => Code == 200;
    }

    public static class ApiService
    {
        private static readonly HttpClient Client = new();

        // 服务器地址：环境变量 PCOPTIMIZER_API_URL，未设置时为本机
        private static string BaseUrl => Environment.GetEnvironmentVariable("PCOPTIMIZER_API_URL") ?? "http://localhost:5080/";

        public static async Task<ApiResponse<TResponse>?> PostAsync<TRequest, TResponse>(string path, TRequest? body = default, string? query = null)
        {
            string url = BaseUrl.TrimEnd('/') + "/" + path + (query == null ? "" : "?" + query);
            using HttpResponseMessage response = await Client.PostAsJsonAsync(url, body);
            return await response.Content.ReadFromJsonAsync<ApiResponse<TResponse>>();
        }
    }
}
