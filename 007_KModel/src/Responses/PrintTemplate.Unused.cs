// 另一版本的打印模板结构，调用方均使用 HttpServicesRespModelExt.cs 中的 PrintTemplate，此文件不参与编译。
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class PrintTemplate
    {
        /// <summary>
        /// 1.POS小票打印模板。 
        /// 2.POS凭条打印模板 
        /// 3.标准宽度小票 
        /// 4.回收打印单 
        /// 100.新小票打印模板 
        /// 101.前端vue小票打印模板 
        /// 102.同城取货打印模板
        /// 1004.新卡券记录详情模板 
        /// 9001.前端VUE 10001.前端VUE 
        /// </summary>
        public string printId { get; set; }
        /// <summary>
        /// 表体标记
        /// </summary>
        public string body_flag { get; set; }
        /// <summary>
        /// 表头
        /// </summary>
        public string header { get; set; }
        /// <summary>
        /// 表尾
        /// </summary>
        public string tail { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        public string lable { get; set; }
        /// <summary>
        /// 纯列
        /// </summary>
        public string pure { get; set; }
        /// <summary>
        /// 媒体数据
        /// </summary>
        public string media_data { get; set; }
        /// <summary>
        /// 列数
        /// </summary>
        public string column_number { get; set; }
        /// <summary>
        /// 表体
        /// </summary>
        public object body { get; set; }
    }
}
