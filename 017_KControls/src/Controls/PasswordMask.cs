/*
 * Keeps the real password in Password while the TextBox shows only mask characters. The owner must
 * forward each TextChanged to OnTextChanged, which applies every change to the stored string and
 * then swaps the box's text for the mask. The updating flag makes the TextChanged that the swap
 * causes return at once.
 */
using System.Text;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 让 TextBox 作密码框用：显示掩码，真实内容另存
    /// </summary>
    internal class PasswordMask
    {
        private const char MaskChar = '●';
        private readonly TextBox textBox;
        private bool updating;

        public PasswordMask(TextBox textBox)
        {
            this.textBox = textBox;
        }

        /// <summary>
        /// 真实内容
        /// </summary>
        public string Password { get; private set; } = string.Empty;

        /// <summary>
        /// 是否正在由自身改写 Text
        /// </summary>
        public bool Updating => updating;

        /// <summary>
        /// 文本变化后，按变化同步真实内容并换成掩码
        /// </summary>
        public void OnTextChanged(TextChangedEventArgs e)
        {
            if (updating)
            {
                return;
            }
            var text = textBox.Text ?? string.Empty;
            // Added text is read from the current box text, which holds the newly typed plain
            // characters among the masks; for example, with Password "ab", typing "c" at the end
            // gives "●●c" and a change at offset 2 adding 1, so the result is "abc".
            var sb = new StringBuilder(Password);
            foreach (var change in e.Changes)
            {
                if (change.RemovedLength > 0 && change.Offset < sb.Length)
                {
                    // The removal is clipped to the stored length, so offsets beyond it remove
                    // nothing.
                    sb.Remove(change.Offset, System.Math.Min(change.RemovedLength, sb.Length - change.Offset));
                }
                if (change.AddedLength > 0)
                {
                    var added = text.Substring(change.Offset, change.AddedLength);
                    // The insert position is clipped to the stored length, so the text is appended
                    // when the offset is past the end.
                    sb.Insert(System.Math.Min(change.Offset, sb.Length), added);
                }
            }
            Password = sb.ToString();
            ShowMask();
        }

        /// <summary>
        /// 由代码设置真实内容
        /// </summary>
        public void SetPassword(string password)
        {
            Password = password ?? string.Empty;
            ShowMask();
        }

        /// <summary>
        /// 显示掩码，保持光标位置
        /// </summary>
        private void ShowMask()
        {
            var mask = new string(MaskChar, Password.Length);
            // Skips the assignment when the mask is already shown, so no extra TextChanged is
            // raised.
            if (textBox.Text == mask)
            {
                return;
            }
            int caret = textBox.CaretIndex;
            // While set, OnTextChanged ignores the change caused by the assignment, and the
            // Updating property lets the owner check it too.
            updating = true;
            textBox.Text = mask;
            updating = false;
            // Puts the caret back after the new text is assigned, clamped to the mask length.
            textBox.CaretIndex = System.Math.Min(caret, mask.Length);
        }
    }
}
