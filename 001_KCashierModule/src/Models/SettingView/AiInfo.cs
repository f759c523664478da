/*
 * Holds one text value, Txt, whose setter stores it and then calls OnPropertyChanged with the
 * property's name.
 */
using K.Core.Models;

namespace K.CashierModule.Models.SettingView
{
    /// <summary>
    /// 模拟ai返回结果
    /// </summary>
    public class AiInfo : BaseModel
    {
        private string txt;
        public string Txt

        {
            get { return txt; }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }
    }
}
