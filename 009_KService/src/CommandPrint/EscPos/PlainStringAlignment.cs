/*
 * Int-backed alignment choice for plain strings, unlike the byte-backed ESC/POS enums.
 */
namespace K.Service.CommandPrint.EscPos
{ 

    public enum PlainStringAlignment
    {
        /// <summary>
        /// Members take 0 to 4 in order, so an unset field is Normal.
        /// </summary>
        Normal,
        Left,
        Right,
        Center,
        /// <summary>
        /// 两端对齐：行首段靠左，其余靠右
        /// </summary>
        Both,
    }
}
