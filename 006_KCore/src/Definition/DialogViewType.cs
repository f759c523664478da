/*
 * Names dialog views as string constants.
 */
namespace K.Core.Definition
{
	public class DialogViewType
	{
		public const string Base = "BaseDialog";
		public const string Confirm = "ConfirmDialog";
		public const string Info = "InfoDialog";
		public const string Tips = "TipsDialog";
		public const string BusTips = "BusTipsDialog";
		/// <summary>
		/// Auth and Grant are separate dialogs: "UserAuthDialog" versus "AuthorizeDialog".
		/// </summary>
		public const string Auth = "UserAuthDialog";
		public const string Grant = "AuthorizeDialog";
		public const string PassWord = "PassWordDialog";
	}
}
