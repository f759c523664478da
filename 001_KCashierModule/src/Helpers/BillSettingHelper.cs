/*
 * Stores and restores the small-ticket print settings as a flat XML file, setting.xml, in the
 * CfgFiles\print folder under the application base directory. The constructor resolves that path
 * once, and SaveSetting resolves it again before writing, so the folder is recreated if it was
 * removed. LoadSetting fills built-in defaults first and then overlays each element it finds in
 * the file, so a file that lacks newer elements still loads. XmlDeserial is a separate generic
 * helper that turns an XElement into an object of the requested type.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace K.CashierModule.Helpers
{
    public class BillSettingHelper
    {
        string SettingPath = "";
        /// <summary>
        /// The container argument is not used; construction only prepares the settings path and
        /// creates the folder if needed.
        /// </summary>
        public BillSettingHelper(IContainerExtension containerExtension)
        {
            InitPath();
        }
        void InitPath()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CfgFiles\\print");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            SettingPath = dir + "\\" + "setting.xml";
        }
        public bool SaveSetting(SmallTicketSettingModel model)
        {
            try
            {
                InitPath();
                // Each property becomes one child element of root; booleans are written as true or
                // false, which Convert.ToBoolean in LoadSetting reads back.
                XElement root = new XElement("root");
                root.Add(new XElement("CharWidth", model.CharWidth));
                root.Add(new XElement("IsPrintRow", model.IsPrintRow));
                root.Add(new XElement("IsPrintCode", model.IsPrintCode));
                root.Add(new XElement("IsPrintOrgPrice", model.IsPrintOrgPrice));
                root.Add(new XElement("IsPrintDiscount", model.IsPrintDiscount));
                root.Add(new XElement("IsPrintRowDiscount", model.IsPrintRowDiscount));
                root.Add(new XElement("NullRowCount", model.NullRowCount));
                root.Add(new XElement("PrintCount", model.PrintCount));
                root.Save(SettingPath);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a locked or unwritable file, is reported as false rather
                // than thrown.
                return false;
            }
        }
        public SmallTicketSettingModel LoadSetting()
        {
            try
            {
                // These defaults are returned unchanged when no file exists; in that case
                // IsPrintRow and PrintCount keep whatever SmallTicketSettingModel initializes them
                // to.
                SmallTicketSettingModel model = new SmallTicketSettingModel();
                model.CharWidth = "58";
                model.IsPrintCode = true;
                model.IsPrintOrgPrice = false;
                model.IsPrintDiscount = true;
                model.IsPrintRowDiscount = false;
                model.NullRowCount = 3;
                if (!File.Exists(SettingPath))
                {
                    return model;
                }
                XElement root = XElement.Load(SettingPath);
                // A missing or empty element falls back to a default: true for IsPrintRow,
                // IsPrintCode and IsPrintDiscount, false for IsPrintOrgPrice and
                // IsPrintRowDiscount, 58 for CharWidth, 3 for NullRowCount and 0 for PrintCount. A
                // value that is present but cannot be parsed, such as IsPrintCode holding yes,
                // makes Convert throw, and the whole call then returns null.
                model.CharWidth = root.Element("CharWidth") == null || string.IsNullOrEmpty(root.Element("CharWidth").Value) ? "58" : root.Element("CharWidth").Value;
                model.IsPrintRow = root.Element("IsPrintRow") == null || string.IsNullOrEmpty(root.Element("IsPrintRow").Value) || Convert.ToBoolean(root.Element("IsPrintRow").Value);
                model.IsPrintCode = root.Element("IsPrintCode") == null || string.IsNullOrEmpty(root.Element("IsPrintCode").Value) || Convert.ToBoolean(root.Element("IsPrintCode").Value);
                model.IsPrintOrgPrice = root.Element("IsPrintOrgPrice") != null && !string.IsNullOrEmpty(root.Element("IsPrintOrgPrice").Value) && Convert.ToBoolean(root.Element("IsPrintOrgPrice").Value);
                model.IsPrintDiscount = root.Element("IsPrintDiscount") == null || string.IsNullOrEmpty(root.Element("IsPrintDiscount").Value) || Convert.ToBoolean(root.Element("IsPrintDiscount").Value);
                model.IsPrintRowDiscount = root.Element("IsPrintRowDiscount") != null && !string.IsNullOrEmpty(root.Element("IsPrintRowDiscount").Value) && Convert.ToBoolean(root.Element("IsPrintRowDiscount").Value);
                model.NullRowCount = root.Element("NullRowCount") == null || string.IsNullOrEmpty(root.Element("NullRowCount").Value) ? 3 : Convert.ToInt32(root.Element("NullRowCount").Value);
                model.PrintCount = root.Element("PrintCount") == null || string.IsNullOrEmpty(root.Element("PrintCount").Value) ? 0 : Convert.ToInt32(root.Element("PrintCount").Value);
                return model;
            }
            catch (Exception)
            {
                // Callers get null, not the defaults, when the file cannot be read or parsed.
                return null;
            }
        }


        public T XmlDeserial<T>(XElement xElem)
        {
            // The element is renamed in place, so the caller's XElement is changed. The new name
            // matches the root name that XmlSerializer expects for T by default, which is the
            // class name.
            xElem.Name = typeof(T).Name;
            string xStr = xElem.ToString();
            var str = System.Text.Encoding.UTF8.GetBytes(xStr);
            using (MemoryStream stream = new MemoryStream(str))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
