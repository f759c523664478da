namespace K.Service
{
    /// <summary>
    /// Voice prompts to play; payment prompts come in plain and Arise pairs for each payment
    /// channel.
    /// </summary>
    public enum VoiceEnum
    {
        WeixinPayment,
        WeixinPaymentArise,
        AlipayPayment,
        AlipayPaymentArise,
        PaymentSuccess,
        PaymentFail,
        WritePaymentPassword,
        ChinaUnionPayment,
        ChinaUnionPaymentArise,
        /// <summary>
        /// Empty is a real member and takes its place in the declared order.
        /// </summary>
        Empty,
        CashPayment,
        CheckOutWithIP,
        TurnOn,
        BroadCast,
        OperateSuccess,
        CODE_ERROR,
        NOT_AUTH,
        unionpayFailed,
        FourFailMessage,
        ManualConfirm,
        ManualPaySuccess,
        ManaulPayFailTip,
        Combined_payment_failure,
        SCPts,
        FIG_GZ_020,
        FIG_GZ_025,
        Fig_gz_030
    }
    /// <summary>
    /// 语音服务
    /// </summary>
    public interface IVoiceService
    {
        /// <summary>
        /// Maps a type string to a voice prompt member.
        /// </summary>
        VoiceEnum ToEnum(string type);

        /// <summary>
        /// 启用语音
        /// </summary>
        /// <param name="isLaunch"></param>
        void Launch(bool isLaunch);

        /// <summary>
        /// 检查是否可用
        /// </summary>
        /// <returns></returns>
        bool Check();
        /// <summary>
        /// 获取是否启用
        /// </summary>
        /// <returns></returns>
        bool IsLaunch();
        /// <summary>
        /// 播放语音
        /// </summary>
        /// <param name="voice"></param>
        void Speaking(VoiceEnum voice);

        /// <summary>
        /// 自定义播放支付方式语音
        /// 区分金额播放
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="paymentMethods"></param>
        void Speaking(string amount, VoiceEnum paymentMethods);
    }
}
