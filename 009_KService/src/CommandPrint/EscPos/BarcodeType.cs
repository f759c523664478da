namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 条码类型
    /// </summary>
    public enum BarcodeType {
        /// <summary>
        /// 二维码
        /// </summary>
        Qrcode
    }
}
