using System.Collections.Generic;

namespace Evvezo.ContentTool
{
    /// <summary>
    /// Answer of AmaContentTool.LoadDataWithContentFiles: the sorted songs on SUCCESS, otherwise
    /// a failure code and a message in info.
    /// </summary>
    public class AmaContentResult
    {
        public AmaContentResultCode resultCode;
        public List<AmaInfoWithContent> linkData;
        public string info;

        public AmaContentResult(AmaContentResultCode resultCode, List<AmaInfoWithContent> linkData, string info)
        {
            this.resultCode = resultCode;
            this.linkData = linkData;
            this.info = info;
        }
    }
}
