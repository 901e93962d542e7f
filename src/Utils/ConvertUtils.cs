namespace PCOptimizer.Utils
{
    public static class ConvertUtils
    {
        /// <summary>时间文本（本地时间）转为 Unix 秒；无法解析时为 0</summary>
        public static long ConvertToTimestamp(this string? time)
        {
            return DateTime.TryParse(time, out DateTime dateTime) ? new DateTimeOffset(dateTime).ToUnixTimeSeconds() : 0;
        }

        /// <summary>Unix 秒转为显示用的本地时间文本；没有时间（0 或默认的 1）时为空</summary>
        public static string ConvertTimestampToDateTime(this long timestamp)
        {
            return timestamp > 1 ? DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss") : "";
        }
    }
}
