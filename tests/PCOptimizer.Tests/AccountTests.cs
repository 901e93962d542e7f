/*
 * Tests two account paths. The first converts "yyyy-MM-dd HH:mm:ss" text to Unix seconds and back.
 * The second saves a user config and loads it again, inside a fresh TestHome.
 */
using PCOptimizer.Model;
using PCOptimizer.Utils;

namespace PCOptimizer.Tests
{
    public class AccountTests
    {
        [Fact]
        public void TimeTextConvertsToUnixSecondsAndBack()
        {
            long seconds = "2026-12-31 08:30:00".ConvertToTimestamp();
            // A DateTime built this way has unspecified kind, so DateTimeOffset reads it as local
            // time; the text is therefore expected to convert as local time.
            Assert.Equal(new DateTimeOffset(new DateTime(2026, 12, 31, 8, 30, 0)).ToUnixTimeSeconds(), seconds);
            Assert.Equal("2026-12-31 08:30:00", seconds.ConvertTimestampToDateTime());

            // 没有会员时间：0 秒，显示为空
            Assert.Equal(0, "".ConvertToTimestamp());
            Assert.Equal(0, ((string?)null).ConvertToTimestamp());
            // A timestamp of 1 shows as empty text, so the default EndTime checked below displays
            // as no membership.
            Assert.Equal("", 1L.ConvertTimestampToDateTime());
        }

        [Fact]
        public void UserConfigIsSavedAndLoadedBack()
        {
            using TestHome home = new();
            UserConfig fresh = XmlConfigHelper.LoadUserConfig();
            Assert.False(fresh.IsLoggin);
            // A new config starts logged out, with EndTime 1 rather than 0.
            Assert.Equal(1, fresh.EndTime);

            XmlConfigHelper.SaveUserConfig(new UserConfig { IsLoggin = true, UserId = "u1", NickName = "微信用户1", EndTime = 1798675200 });
            UserConfig loaded = XmlConfigHelper.LoadUserConfig();
            Assert.True(loaded.IsLoggin);
            Assert.Equal("u1", loaded.UserId);
            Assert.Equal("微信用户1", loaded.NickName);
            Assert.Equal(1798675200, loaded.EndTime);
            Assert.False(loaded.IsVip);
        }
    }
}
