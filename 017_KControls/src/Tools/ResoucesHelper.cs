namespace K.Controls.Tools
{
    /// <summary>
    /// 练习模式标记（登录时由后台的 Is_Practice 设置）
    /// </summary>
    public static class ResoucesHelper
    {
        private static bool isPractice;

        /// <summary>
        /// 是否练习模式
        /// </summary>
        public static bool IsPracticeModel()
        {
            return isPractice;
        }

        /// <summary>
        /// 设置练习模式，传 "True"/"False"
        /// </summary>
        /// <param name="val"></param>
        public static void SetPracticeVal(string val)
        {
            bool.TryParse(val, out isPractice);
        }
    }
}
