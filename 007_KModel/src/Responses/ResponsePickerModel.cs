namespace K.Model.Responses
{
    /// <summary>
    /// 会员快捷支付参数错误时带回的待选项（Picker 为空表示无可选项）
    /// </summary>
    public class ResponsePickerModel<T> : Response<PayDataModel>
    {
        /// <summary>
        /// 待选项
        /// </summary>
        public T Picker { get; set; }
    }
}
