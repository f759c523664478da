/*
 * Byte-backed ESC/POS barcode setting with four values, 0 through 3.
 */
namespace K.Service.CommandPrint.EscPos{

	public enum BarcodeHriPosition : byte{
		DISABLED = 0,
		ABOVE = 1,
		BELOW = 2,
		/// <summary>
		/// At 3 this equals ABOVE | BELOW as numbers.
		/// </summary>
		ABOVE_AND_BELOW = 3
	}
}
