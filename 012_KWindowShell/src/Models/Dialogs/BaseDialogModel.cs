/*
 * ViewName notifies bound views when it is set; Value and Txt are plain auto-properties with no
 * notification, and Txt starts as "" rather than null.
 */
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class BaseDialogModel : BaseModel
    {
        private string viewName;

        public string ViewName
        {
            get { return viewName; }
            set { viewName = value;OnPropertyChanged(nameof(ViewName)); }
        }

        public string Value { get; set; }

        public string Txt { get; set; } = "";
    }
}
