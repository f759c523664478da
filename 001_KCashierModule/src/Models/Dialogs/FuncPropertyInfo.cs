/*
 * Pairs an image path with an Action to run; ExeAction is null until assigned, so invoking it
 * without a check throws NullReferenceException.
 */
using K.Core.Models;
using System;

namespace K.CashierModule.Models.Dialogs
{
    public class FuncPropertyInfo : BaseModel
    {
        private string _defaultImage;

        public string DefaultImage
        {
            get { return _defaultImage; }
            set { _defaultImage = value; OnPropertyChanged("DefaultImage"); }
        }

        private Action _exeAction;

        public Action ExeAction
        {
            get { return _exeAction; }
            set { _exeAction = value; OnPropertyChanged("ExeAction"); }
        }
    }
}
