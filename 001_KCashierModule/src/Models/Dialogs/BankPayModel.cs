/*
 * Declares BankPayModel as an empty class with no fields, properties, methods or declared base
 * class.
 */
using K.Controls.Properties;
using K.Core;
using K.Core.Common;
using K.Core.Tools;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class BankPayModel
    {
    }
}
