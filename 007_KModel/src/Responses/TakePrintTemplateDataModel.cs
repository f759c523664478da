using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖打印小票
    /// </summary>
    public class TakePrintTemplateDataModel
    {
        /// <summary>
        /// 模板编码
        /// </summary>
        public string id { get; set; }


        /// <summary>
        /// 图片地址
        /// </summary>
        public List<string> imgUrlList { get; set; }

        /// <summary>
        /// 打印份数
        /// </summary>
        public string printNum { get; set; }

        /// <summary>
        /// 小票类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 模板版本号
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 模板布局 List<TaskPrintLayout>
        /// </summary>
        public List<TaskPrintLayout> layouts { get; set; }

        /// <summary>
        /// 模板编号
        /// </summary>
        public string printNo { get; set; }
    }

    /// <summary>
    /// 打印小票布局
    /// </summary>
    public class TaskPrintLayout
    {
        /// <summary>
        /// 打印行信息
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 小票类型名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// 打印小票布局Content信息
    /// </summary>
    public class TaskPrintLayoutContent
    {
        /// <summary>
        /// 组件类型
        /// </summary>
        public string componentType { get; set; }
        /// <summary>
        /// 底部边距
        /// </summary>
        public string bottomSpace { get; set; }

        /// <summary>
        /// Driver font size, sent apart from fontSize.
        /// </summary>
        public string driverFontSize { get; set; }

        /// <summary>
        /// 字段名称
        /// </summary>
        public string fieldName { get; set; }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public string textAlign { get; set; }

        /// <summary>
        /// 组件宽度
        /// </summary>
        public string width { get; set; }

        /// <summary>
        /// 字号
        /// </summary>
        public string fontSize { get; set; }

        /// <summary>
        /// 隐藏字段名称
        /// </summary>
        public string hideFieldName { get; set; }

        /// <summary>
        /// 隐藏字段值
        /// </summary>
        public string hideContent { get; set; }

        /// <summary>
        /// 组件内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 组件权重
        /// </summary>
        public string weight { get; set; }
    }
}
