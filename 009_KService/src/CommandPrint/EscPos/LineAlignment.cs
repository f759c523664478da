/*
 * Byte-backed ESC/POS setting for line alignment, numbered 0 to 2.
 */
namespace K.Service.CommandPrint.EscPos{

    public enum LineAlignment : byte {
        LEFT = 0,
        MIDDLE = 1,
        RIGHT = 2
    }
}
