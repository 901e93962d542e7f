// 账号与订单服务器的替身：用户和订单只存在内存中；支付回调一律答复“未支付”，从不开通会员。
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using System.Text.Unicode;

namespace ApiServer
{
    public record Goods(int SkuId, string SkuName, string Desc, decimal RetailPrice, decimal SalePrice, int VipType, string VipTypeName);

    public record User(string UserId, string OpenId, string NickName, string AvatarUrl, string StartTime, string EndTime, string VipType, long LeftCnt);

    public record Order(long Id, string OrderId, string UserId, string OrderType, string VipType, string? PayTime,
        decimal OrderAmount, string PayType, int OrderStatus, DateTime CreateTime, DateTime UpdateTime);

    public record CreateOrderRequest(string? UserId, string? OpenId, int SkuId, int VipType);

    public record PayCallbackRequest(string? OrderId, string? UserId);

    public static class StubServer
    {
        // 固定的商品目录
        private static readonly Goods[] Catalogue =
        {
            new(1001, "月度会员", "一个月会员", 29.9m, 19.9m, 1, "月度会员"),
            new(1002, "季度会员", "三个月会员", 79.9m, 49.9m, 2, "季度会员"),
            new(1003, "年度会员", "十二个月会员", 199m, 99m, 3, "年度会员"),
        };

        private static object Ok(object? data) => new { code = 200, msg = "success", data };

        private static object Fail(int code, string msg) => new { code, msg, data = (object?)null };

        public static WebApplication Build(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://localhost:5080");
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.Encoder = JavaScriptEncoder.Create(UnicodeRanges.All);
                o.SerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;
            });
            var app = builder.Build();

            // 每个应用实例各有一份内存数据
            var users = new ConcurrentDictionary<string, User>();
            var byState = new ConcurrentDictionary<string, User>();
            var orders = new ConcurrentDictionary<string, Order>();
            long nextUser = 0, nextOrder = 0;

            app.MapPost("/cleaner/goods/goodsList", () => Ok(new
            {
                pageNum = 1,
                pageSize = Catalogue.Length,
                totalPage = 1,
                totalRow = Catalogue.Length,
                goodsDTOList = Catalogue,
            }));

            app.MapPost("/cleaner/order/create", (CreateOrderRequest? req) =>
            {
                var goods = Catalogue.FirstOrDefault(g => g.SkuId == req?.SkuId);
                if (req == null || goods == null) return Fail(400, "商品不存在");
                long id = Interlocked.Increment(ref nextOrder);
                var now = DateTime.Now;
                var order = new Order(id, $"{now:yyyyMMddHHmmss}{id:D6}", req.UserId ?? "", "0", req.VipType.ToString(),
                    null, goods.SalePrice, "", 1, now, now);
                orders[order.OrderId] = order;
                return Ok(new { orderDTO = order });
            });

            // 替身不与任何支付渠道通信：订单保持待支付，不开通任何权益
            app.MapPost("/cleaner/order/pay/callback", (PayCallbackRequest? req) =>
                req?.OrderId != null && orders.ContainsKey(req.OrderId) ? Ok(new { msg = "unpaid" }) : Fail(404, "订单不存在"));

            app.MapPost("/cleaner/user/query/id", (string? userId) =>
                userId != null && users.TryGetValue(userId, out var u) ? Ok(u) : Fail(404, "用户不存在"));

            app.MapPost("/cleaner/wx/login", (HttpRequest r, string? state) =>
                string.IsNullOrEmpty(state) ? Fail(400, "缺少 state")
                    : Ok(new { loginUrl = $"{r.Scheme}://{r.Host}/cleaner/wx/scan?state={Uri.EscapeDataString(state)}" }));

            // 代表扫码：每个 state 只建一次用户，新用户没有会员
            app.MapGet("/cleaner/wx/scan", (string? state) =>
            {
                if (string.IsNullOrEmpty(state)) return Results.BadRequest("缺少 state");
                var user = byState.GetOrAdd(state, _ =>
                {
                    long n = Interlocked.Increment(ref nextUser);
                    return new User(Guid.NewGuid().ToString("N"), "openid-" + Guid.NewGuid().ToString("N"),
                        "微信用户" + n, "", "", "", "", 0);
                });
                users.TryAdd(user.UserId, user);
                return Results.Text("登录成功", "text/plain; charset=utf-8");
            });

            app.MapPost("/cleaner/user/query/state", (string? state) =>
                state != null && byState.TryGetValue(state, out var u) ? Ok(u) : Fail(404, "未扫码"));

            return app;
        }
    }
}
