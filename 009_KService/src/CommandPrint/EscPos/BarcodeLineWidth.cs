/*
 * Byte-backed ESC/POS setting for the bar width of barcodes.
 */
namespace K.Service.CommandPrint.EscPos{

    public enum BarcodeLineWidth : byte {
        /// <summary>
        /// Values start at 2, so the zero default of this type names no member.
        /// </summary>
        NARROW = 2,
        WIDE = 3
    }
}
