/*
 * Plain settings container with no logic; every member is a string except CscM1sector, an int that
 * reads 0 until something sets it.
 */
namespace K.Model.Responses
{
    public class CardSettingModel
    {
        public string CardType { get; set; }

        public string CscSup { get; set; }

        public int CscM1sector { get; set; }

        public string CscCom { get; set; }

        public string CscSupCK { get; set; }

        public string CscComCK { get; set; }

        public string CscHeader { get; set; }

        public string CscFooter { get; set; }

        public string CscRemovelen { get; set; }
    }
}
