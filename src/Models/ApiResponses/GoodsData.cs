/*
 * Deserializes a paged goods reply. GoodsDataResponse carries the paging counters, and the items
 * sit under the JSON key "goodsDTOList"; GetVipPriceList returns that list directly. Both prices
 * are nullable decimals, so a missing or null price stays null instead of becoming 0. SkuId and
 * VipType fall back to 0, and GoodsList stays null when the key is absent.
 */
using System.Text.Json.Serialization;

namespace PCOptimizer.Models.ApiResponses
{
    public class GoodsDataResponse
    {
        [JsonPropertyName("pageNum")] public int PageNum { get; set; }

        [JsonPropertyName("pageSize")] public int PageSize { get; set; }

        [JsonPropertyName("totalPage")] public int TotalPage { get; set; }

        [JsonPropertyName("totalRow")] public int TotalRow { get; set; }

        [JsonPropertyName("goodsDTOList")] public List<GoodsData> GoodsList { get; set; }
    }

    public class GoodsData
    {
        [JsonPropertyName("skuId")] public int SkuId { get; set; }

        [JsonPropertyName("skuName")] public string SkuName { get; set; }

        [JsonPropertyName("desc")] public string Desc { get; set; }

        [JsonPropertyName("retailPrice")] public decimal? RetailPrice { get; set; }

        [JsonPropertyName("salePrice")] public decimal? SalePrice { get; set; }

        [JsonPropertyName("vipType")] public int VipType { get; set; }

        [JsonPropertyName("vipTypeName")] public string VipTypeName { get; set; }
    }
}
