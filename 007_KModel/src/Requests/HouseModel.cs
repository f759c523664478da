namespace K.Model.Requests
{
    /// <summary>
    /// code carries the id. operate 0 only saves it, 2 only leaves, 1 saves and then leaves.
    /// </summary>
    public class HouseModel
    {
        //token标识
        public string token { get; set; }

        //行的标识
        public string code { get; set; }

        //操作标识 1：保存ID为退出 0：只保存ID 2：只退出
        public string operate { get; set; }
    }
}
