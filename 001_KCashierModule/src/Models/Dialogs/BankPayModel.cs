using K.Controls.Properties;
using K.Core;
using K.Core.Common;
using K.Core.Fos;
using K.Core.Global;
using K.Core.Helpers;
using K.Core.Tools;
using K.Model.Dtos.Carry;
using K.Model.Dtos.GeneralMatter;
using K.Model.Dtos.Member;
using K.Model.Dtos.Sales;
using K.Model.Vo.Cashier;
using K.Model.Vo.Common;
using K.Model.Vo.Goods;
using K.Service;
using K.Service.Member;
using K.Service.Payment;
using K.Service.Sales;
using Mapster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// Empty class; it has no members.
    /// </summary>
    public class BankPayModel
    {
    }
}
