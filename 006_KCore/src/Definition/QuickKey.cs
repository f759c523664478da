/*
 * Describes a named key: a name and integer value, plus optional code, barcode and last flag, and
 * optional Action and Func<bool> callbacks attached after construction.
 */
using System;

namespace K.Core.Definition
{
    public class QuickKey
    {
        public string KeyName { get; set; }
        public int KeyValue { get; set; }
        public string KeyCode { get; set; }
        public string KeyBarcode { get; set; }
        public bool IsLast { get; set; }
        /// <summary>
        /// Both callbacks are null until assigned, so callers must check before invoking.
        /// </summary>
        public Action Exc { get; set; }
        public Func<bool> ExcFunc { get; set; }
        /// <summary>
        /// KeyBarcode is never set here and stays null.
        /// </summary>
        public QuickKey(string name, int value, string keyCode = @"", bool isLast = false)
        {
            KeyName = name;
            KeyValue = value;
            KeyCode = keyCode;
            IsLast = isLast;
        }
        public void SetAction(Action action)
        {
            Exc = action;
        }
        public void SetFunction(Func<bool> func)
        {
            ExcFunc = func;
        }
        /// <summary>
        /// NewEnter yields KeyName "Enter", KeyValue 6, KeyCode "" and IsLast false.
        /// </summary>
        public static QuickKey NewEnter()
        {
            return new QuickKey(@"Enter", 6);
        }
        public static QuickKey NewEsc()
        {
            return new QuickKey(@"Esc", 13);
        }
        public static QuickKey NewF1()
        {
            return new QuickKey(@"F1", 90);
        }
        public static QuickKey NewF2()
        {
            return new QuickKey(@"F2", 91);
        }
    }
}
