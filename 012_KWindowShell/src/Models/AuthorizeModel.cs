/*
 * Holds a dialog's title and message for binding; each setter stores the value, then calls
 * OnPropertyChanged with the property's name so views refresh.
 */
using K.Core.Models;

namespace K.WindowShell.Models
{
    public class AuthorizeModel : BaseModel
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        private string msg;
        public string Msg
        {
            get { return msg; }
            set { msg = value; OnPropertyChanged(nameof(Msg)); }
        }

    }
}
