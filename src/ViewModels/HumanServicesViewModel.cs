/*
 * Supplies a fixed list of eight support-chat web addresses for the customized-service page. They
 * share one host and path, and differ in their accessId, fromUrl and encoded urlTitle query
 * parameters. The list is built once in the constructor, and nothing in the shown code changes it
 * afterwards.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace PCOptimizer.ViewModels
{
    public partial class HumanServicesViewModel : ObservableObject
    {
        public List<string> Urls { get; set; }

        public HumanServicesViewModel()
        {
            // Each entry is a complete address; the order of the list is the only thing that tells
            // the entries apart for a consumer indexing into it.
            Urls = new()
            {
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_1&fromUrl=http://dnql&urlTitle=%E7%94%B5%E8%84%91%E6%B8%85%E7%90%86&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_2&fromUrl=http://dnjs&urlTitle=%E7%94%B5%E8%84%91%E5%8A%A0%E9%80%9F&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_3&fromUrl=http://qdaz&urlTitle=%E9%A9%B1%E5%8A%A8%E5%AE%89%E8%A3%85&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_4&fromUrl=http://xtxf&urlTitle=%E7%B3%BB%E7%BB%9F%E4%BF%AE%E5%A4%8D&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_5&fromUrl=http://rjxf&urlTitle=%E8%BD%AF%E4%BB%B6%E4%BF%AE%E5%A4%8D&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_6&fromUrl=http://yxxf&urlTitle=%E6%B8%B8%E6%88%8F%E4%BF%AE%E5%A4%8D&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_7&fromUrl=http://xtcz&urlTitle=%E7%B3%BB%E7%BB%9F%E9%87%8D%E8%A3%85&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}",
                "https://ykf-weixin01.7moor.com/wapchat.html?accessId=ACCESS_ID_8&fromUrl=http://qtwt&urlTitle=%E5%85%B6%E4%BB%96%E9%97%AE%E9%A2%98&language=ZHCN&otherParams={%22agent%22:%228000%22,%22peerId%22:%22PEER_ID%22}"
            };
        }
    }
}
