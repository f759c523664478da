/*
 * Carries one print item: a bitmap flag, bitmap bytes, or text with its font.
 */
namespace K.CashierModule.Helpers
{
    public class PrintPosData
    {
        public bool isBmp { get; set; }
        public byte[] bmpData { get; set; }
        public string content { get; set; }
        public string textfont { get; set; }
    }
}
