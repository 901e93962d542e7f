/*
 * Tests the login and order services over HTTP against the in-memory StubServer. StubServerFixture
 * starts it once per class on a free port and publishes the address through PCOPTIMIZER_API_URL.
 * LoginService and OpenVipService talk to that address. Each test logs in a fresh user by opening
 * the login URL itself.
 */
using ApiServer;
using Microsoft.AspNetCore.Builder;
using PCOptimizer.Models.ApiRequests;
using PCOptimizer.Models.ApiResponses;
using PCOptimizer.Services;

namespace PCOptimizer.Tests
{
    /// <summary>在本机空闲端口上启动账号与订单服务器替身，并把应用的服务器地址指向它</summary>
    public sealed class StubServerFixture : IAsyncLifetime
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port; the real address only appears in Urls after
        /// StartAsync.
        /// </summary>
        private readonly WebApplication _app = StubServer.Build("--urls", "http://127.0.0.1:0");

        public async Task InitializeAsync()
        {
            await _app.StartAsync();
            // The variable is set after StartAsync because only then does Urls hold the chosen
            // port.
            Environment.SetEnvironmentVariable("PCOPTIMIZER_API_URL", _app.Urls.First());
        }

        public async Task DisposeAsync()
        {
            await _app.DisposeAsync();
        }
    }

    public class ServerTests : IClassFixture<StubServerFixture>
    {
        private static async Task<UserInfoData> LoginAsync()
        {
            string state = Guid.NewGuid().ToString();
            string url = await LoginService.WxLoginAsync(state);
            // Before the URL is opened the server has no user for this state, so the service
            // yields null.
            Assert.Null(await LoginService.GetUserInfoAsync(state));

            using HttpClient browser = new();
            // The GET on the returned URL creates the user for this state on the server.
            await browser.GetStringAsync(url); // 打开登录链接即代表扫码
            UserInfoData? user = await LoginService.GetUserInfoAsync(state);
            Assert.NotNull(user);
            return user;
        }

        [Fact]
        public async Task LoginGivesTheUserOnlyAfterTheUrlIsOpened()
        {
            UserInfoData user = await LoginAsync();
            Assert.False(string.IsNullOrEmpty(user.UserId));
            Assert.Equal("", user.EndTime); // 新用户不是会员
        }

        [Fact]
        public async Task OrderIsCreatedForTheUserAtThePriceOfTheGoods()
        {
            UserInfoData user = await LoginAsync();
            List<GoodsData> goods = await OpenVipService.GetVipPriceList();
            Assert.NotEmpty(goods);

            // goods[^1] picks the last item in the catalogue.
            GoodsData chosen = goods[^1];
            OrderCreateData order = await OpenVipService.CreateOrder(new OrderCreateRequest
            {
                UserId = user.UserId!,
                OpenId = user.OpenId!,
                SkuId = chosen.SkuId,
                VipType = chosen.VipType
            });
            Assert.Equal(user.UserId, order.UserId);
            Assert.Equal(chosen.SalePrice, order.OrderAmount);
            Assert.False(string.IsNullOrEmpty(order.OrderId));
        }

        [Fact]
        public async Task OrderForUnknownGoodsThrowsWithTheServersMessage()
        {
            // SkuId -1 matches no goods, so the server answers 400. The test expects CreateOrder
            // to throw a plain Exception carrying the server's message.
            Exception e = await Assert.ThrowsAsync<Exception>(() => OpenVipService.CreateOrder(new OrderCreateRequest { UserId = "u", SkuId = -1 }));
            Assert.Contains("商品不存在", e.Message);
        }
    }
}
