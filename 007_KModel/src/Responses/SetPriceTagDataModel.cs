using System.Collections.Generic;

namespace K.Model.Responses
{
   /// <summary>
   /// Label-printing settings. pre_package_type is meant to hold one of the pre_package_type_no
   /// values listed in pre_package_data.
   /// </summary>
   public class SetPriceTagDataModel
    {
        /// <summary>
        /// 标签打印EXE路径
        /// </summary>
        public string print_tag_exe_path { get; set; }

        /// <summary>
        /// 是否打印副标
        /// </summary>
        public string is_print_pre_package { get; set; }

        /// <summary>
        /// 长编码
        /// </summary>
        public string plu_ident_code { get; set; }

        /// <summary>
        /// 副标选择
        /// </summary>
        public string pre_package_type {get;set;}

        /// <summary>
        /// Sub-label choices offered for selection. This is null when the server sends none, so
        /// callers should check it before enumerating.
        /// </summary>
        public List<PrePackageData> pre_package_data { get; set; }

        /// <summary>
        /// 是否检测标签打印机已启动
        /// </summary>
        public string is_print_stick { get; set; }
    }

    public class PrePackageData
    {
        /// <summary>
        /// 副标编码
        /// </summary>
        public string pre_package_type_no { get; set; }

        /// <summary>
        /// 副标名称
        /// </summary>
        public string pre_package_type_name { get; set; }
    }
}
