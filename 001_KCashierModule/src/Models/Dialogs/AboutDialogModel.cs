/*
 * Collects the strings an about dialog displays: Erp_name, Erp_no, the front and serve versions, a
 * general version, company number and name, branch name, Mac_no, operator name, server name,
 * Server_online and an icon string. Every value is text, including Server_online, so a status is
 * stored and compared as a string rather than a bool. The model fills nothing in itself, and every
 * field is null until set.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class AboutDialogModel : BaseModel
    {
        private string _erp_name;

        public string Erp_name
        {
            get { return _erp_name; }
            set { _erp_name = value; OnPropertyChanged("Erp_name"); }
        }

        private string _erp_no;

        public string Erp_no
        {
            get { return _erp_no; }
            set { _erp_no = value; OnPropertyChanged("Erp_no"); }
        }

        /// <summary>
        /// Front_version, Serve_version and Version are three separate strings. This model does not
        /// derive any one of them from the others.
        /// </summary>
        private string _front_version;

        public string Front_version
        {
            get { return _front_version; }
            set { _front_version = value; OnPropertyChanged("Front_version"); }
        }

        private string _serve_version;

        public string Serve_version
        {
            get { return _serve_version; }
            set { _serve_version = value; OnPropertyChanged("Serve_version"); }
        }

        private string _version;

        public string Version
        {
            get { return _version; }
            set { _version = value; OnPropertyChanged("Version"); }
        }

        private string _company_no;

        public string Company_no
        {
            get { return _company_no; }
            set { _company_no = value; OnPropertyChanged("Company_no"); }
        }

        private string _company_name;

        public string Company_name
        {
            get { return _company_name; }
            set { _company_name = value; OnPropertyChanged("Company_name"); }
        }

        private string _branch_name;

        public string Branch_name
        {
            get { return _branch_name; }
            set { _branch_name = value; OnPropertyChanged("Branch_name"); }
        }

        private string _mac_no;

        public string Mac_no
        {
            get { return _mac_no; }
            set { _mac_no = value; OnPropertyChanged("Mac_no"); }
        }

        private string _oper_name;

        public string Oper_name
        {
            get { return _oper_name; }
            set { _oper_name = value; OnPropertyChanged("Oper_name"); }
        }

        private string _server_name;

        public string Server_name
        {
            get { return _server_name; }
            set { _server_name = value; OnPropertyChanged("Server_name"); }
        }

        private string _server_online;

        public string Server_online
        {
            get { return _server_online; }
            set { _server_online = value; OnPropertyChanged("Server_online"); }
        }

        /// <summary>
        /// IconStr holds text rather than an image type such as ImageSource. It is only stored and
        /// announced here.
        /// </summary>
        private string _iconStr;

        public string IconStr
        {
            get { return _iconStr; }
            set { _iconStr = value; OnPropertyChanged("IconStr"); }
        }
    }
}
