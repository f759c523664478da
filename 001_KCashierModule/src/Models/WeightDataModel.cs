namespace K.CashierModule.Models
{
    /// <summary>
    /// 重量model
    /// </summary>
    public class WeightDataModel
    {
        /// <summary>
        /// 重量
        /// </summary>
        public decimal Weight { get; set; }
        /// <summary>
        /// 当前重量是否稳定
        /// </summary>
        public bool IsStable { get; set; }

        /// <param name="weight">重量</param>
        /// <param name="isStable"> 当前重量是否稳定</param>
        public WeightDataModel(decimal weight, bool isStable)
        {
            Weight = weight;
            IsStable = isStable;
        }

        /// <summary>
        /// With no stability flag given, a reading is treated as unstable.
        /// </summary>
        public WeightDataModel(decimal weight)
        {
            Weight = weight;
            IsStable = false;
        }
    }
}
