/*
 * Builds simple controls in code: two views that show the localized loading text centred, a
 * TextBox that blocks typed characters other than digits and '.', and thin subclasses of Popup and
 * ListBox, with the ListBox set to multiple selection.
 */
using K.Controls.Properties;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 加载中
    /// </summary>
    public class LoadingControl : UserControl
    {
        public LoadingControl()
        {
            Content = new TextBlock
            {
                Text = Lang.tip_loading___,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }
    }

    /// <summary>
    /// 等待中
    /// </summary>
    public class LoadingWait : UserControl
    {
        public LoadingWait()
        {
            Content = new TextBlock
            {
                Text = Lang.tip_loading___,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }
    }

    /// <summary>
    /// 数字输入框，TbAmt 为输入的金额
    /// </summary>
    public class NumberTextBox : TextBox
    {
        /// <summary>
        /// 输入的金额
        /// </summary>
        public string TbAmt
        {
            // Another name for Text, so reading or setting the amount uses the box's own text.
            get => Text;
            set => Text = value;
        }

        protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            // A composition is rejected whole when any character is neither a digit nor '.'; for
            // example, "1a" inserts nothing. How many dots the text holds is not checked here.
            foreach (var c in e.Text ?? string.Empty)
            {
                if (!char.IsDigit(c) && c != '.')
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }
    }

    /// <summary>
    /// 弹出层
    /// </summary>
    public class PopupEx : System.Windows.Controls.Primitives.Popup
    {
    }

    /// <summary>
    /// 多选下拉（勾选多项）
    /// </summary>
    public class CheckComboBox : ListBox
    {
        public CheckComboBox()
        {
            // In Multiple mode each click toggles an item without modifier keys.
            SelectionMode = SelectionMode.Multiple;
        }
    }
}
