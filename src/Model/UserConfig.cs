/*
 * Holds the signed-in user's state as XML with root element AppConfig and one child element per
 * property. XmlSerializer needs the public parameterless constructor. The constructor sets the
 * defaults, so elements missing from the input keep them: logged out, not VIP, empty strings
 * rather than null, LeftCnt 0, and StartTime and EndTime set to 1 rather than 0.
 */
using System.Xml.Serialization;

namespace PCOptimizer.Model
{
    [XmlRoot("AppConfig")]
    public class UserConfig
    {
        [XmlElement("IsLoggin")] public bool IsLoggin { get; set; }
        [XmlElement("IsVip")] public bool IsVip { get; set; }
        [XmlElement("UserId")] public string UserId { get; set; }
        [XmlElement("OpenId")] public string OpenId { get; set; }
        [XmlElement("NickName")] public string NickName { get; set; }
        [XmlElement("AvatarUrl")] public string AvatarUrl { get; set; }
        [XmlElement("StartTime")] public long StartTime { get; set; }
        [XmlElement("EndTime")] public long EndTime { get; set; }
        [XmlElement("VipType")] public string VipType { get; set; }
        [XmlElement("LeftCnt")] public int LeftCnt { get; set; }

        // 默认值初始化
        public UserConfig()
        {
            IsLoggin = false;
            IsVip = false;
            UserId = "";
            OpenId = "";
            NickName = "";
            AvatarUrl = "";
            StartTime = 1;
            EndTime = 1;
            VipType = "";
            LeftCnt = 0;
        }
    }
}
