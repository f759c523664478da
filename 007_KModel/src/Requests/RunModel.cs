/*
 * Describes the running client: product, host and device identity, MAC and IP addresses, screen
 * size, device type and model, data path, HTTP port, language, and run and test modes.
 * Newtonsoft.Json writes property names as declared, except the two marked JsonProperty, which
 * appear as union_pay_mode and disk_free_space.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    public class RunModel
    {
        //产品标识
        public string Product_Id { get; set; }

        //产品名称
        public string Product_Name { get; set; }

        //产品版本
        public string Product_Version { get; set; }

        //主机名称
        public string Host_Name { get; set; }

        //设备id
        public string Device_Id { get; set; }

        //主机Mac地址
        public string Host_Mac { get; set; }

        /// <summary>
        /// Unlike Host_Mac this name is lower case and has no JsonProperty, so it serializes as
        /// host_all_mac.
        /// </summary>
        public string host_all_mac { get; set; }

        //主机地址
        public string Host_Ip { get; set; }

        //终端屏幕宽度
        public string Screen_Width { get; set; }

        //终端屏幕高度
        public string Screen_Height { get; set; }

        //终端设备类型，取值iPod,iPhone,iPad,android,winCE,win,mac,others
        public string Device_Type { get; set; }

        //终端设备的制造商及型号,例如iPhone,HUAWEI Honor
        public string Device_Model { get; set; }

        //数据根目录
        public string Data_Path { get; set; }

        //http端口
        public string Port { get; set; }

        //camedata.json语言
        public string Lang { get; set; }

        //运行模式
        public string Runmode { get; set; }

        //debug模式
        public string Test { get; set; }

        //是否开启银联模式
        [JsonProperty("union_pay_mode")]
        public string UnionPayMode { get; set; }

        //硬盘剩余空间
        [JsonProperty("disk_free_space")]
        public string DiskFreeSpace { get; set; }
    }
}
