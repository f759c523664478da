
namespace K.Core.Definition
{
	public class EnumDef
	{
		//ERP SAAS 程序
		public enum ServerType
		{
			/// <summary>
			/// Explicit values 1 and 2, so stored or transmitted numbers keep their meaning if
			/// members are reordered.
			/// </summary>
			saas=1,//saas秤
			erp =2//erp 
		}
	}
}
