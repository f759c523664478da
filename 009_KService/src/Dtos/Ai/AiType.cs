using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// AI算法类型及其支持的功能
    /// </summary>
    public class AiType
    {
        /// <summary>
        /// 算法名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 算法类型编号
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 绑定(激活)提示语
        /// </summary>
        public string BindMessage { get; set; }
        /// <summary>
        /// 是否必须绑定
        /// </summary>
        public bool IsMustBind { get; set; }
        /// <summary>
        /// 秤类型
        /// </summary>
        public string ScaleType { get; set; }
        /// <summary>
        /// 是否支持试用
        /// </summary>
        public bool SupportTrial { get; set; }
        /// <summary>
        /// 试用提示
        /// </summary>
        public List<string> TrialMessage { get; set; }
        /// <summary>
        /// 是否共享
        /// </summary>
        public bool IsShare { get; set; }
        /// <summary>
        /// 是否支持条件
        /// </summary>
        public bool SupportCondiction { get; set; }
        /// <summary>
        /// 是否支持下载
        /// </summary>
        public bool SupportDownload { get; set; }
        /// <summary>
        /// 是否支持上传
        /// </summary>
        public bool SupportUpload { get; set; }
        /// <summary>
        /// 是否支持清空训练数据
        /// </summary>
        public bool SupportClear { get; set; }
        /// <summary>
        /// 是否支持删除训练数据
        /// </summary>
        public bool SupportDelete { get; set; }
        /// <summary>
        /// 是否支持导出训练数据
        /// </summary>
        public bool SupportExport { get; set; }
        /// <summary>
        /// 是否支持导入训练数据
        /// </summary>
        public bool SupportImport { get; set; }
        /// <summary>
        /// 是否支持AI管理
        /// </summary>
        public bool SupportManage { get; set; }
        /// <summary>
        /// 是否支持AI图片
        /// </summary>
        public bool SupportAiPic { get; set; }
        /// <summary>
        /// 是否支持原生秤盘标定
        /// </summary>
        public bool SupportScaleSetting { get; set; }
        /// <summary>
        /// 是否支持预学习
        /// </summary>
        public bool SupportPreLearning { get; set; }
        /// <summary>
        /// 是否支持切换分析模式
        /// </summary>
        public bool SupportChangeMode { get; set; }
        /// <summary>
        /// 分析模式列表
        /// </summary>
        public List<AiModelDto> ModeList { get; set; }
        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportPath { get; set; }
        /// <summary>
        /// 图片匹配路径
        /// </summary>
        public string MatchPath { get; set; }
        /// <summary>
        /// 训练数据文件扩展名
        /// </summary>
        public string Extension { get; set; }
    }
}
