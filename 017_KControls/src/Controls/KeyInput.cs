/*
 * On-screen keys edit whichever TextBox has keyboard focus, and read-only boxes are skipped. The
 * key buttons cannot take focus, so clicking one leaves focus in that box. VirtualKeyboard lays
 * out four rows of character keys and a last row of backspace, clear and confirm. Confirm raises
 * synthetic Return key events instead of inserting text. KeyBorder sends the text of its TextBlock
 * child to the focused box when the mouse button is released.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 屏幕键盘的输入：送到当前有焦点的文本框
    /// </summary>
    internal static class KeyInput
    {
        /// <summary>
        /// 输入文字（替换选中部分）
        /// </summary>
        public static void Input(string text)
        {
            if (Keyboard.FocusedElement is TextBox box && !box.IsReadOnly)
            {
                // Start is read before the selection is replaced; for example, with a selection at
                // 2 of length 3, typing "5" leaves the caret at 3.
                int start = box.SelectionStart;
                box.SelectedText = text;
                box.SelectionLength = 0;
                box.CaretIndex = start + text.Length;
            }
        }

        /// <summary>
        /// 退格
        /// </summary>
        public static void Back()
        {
            if (Keyboard.FocusedElement is TextBox box && !box.IsReadOnly)
            {
                if (box.SelectionLength > 0)
                {
                    // When text is selected, backspace removes only the selection.
                    box.SelectedText = string.Empty;
                }
                else if (box.CaretIndex > 0)
                {
                    int caret = box.CaretIndex;
                    // Removes the character just before the caret and moves the caret back one; at
                    // caret 0 nothing changes.
                    box.Text = box.Text.Remove(caret - 1, 1);
                    box.CaretIndex = caret - 1;
                }
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public static void Clear()
        {
            if (Keyboard.FocusedElement is TextBox box && !box.IsReadOnly)
            {
                box.Clear();
            }
        }

        /// <summary>
        /// 模拟按键（按下、抬起）
        /// </summary>
        public static void Press(Key key)
        {
            if (!(Keyboard.FocusedElement is UIElement target))
            {
                return;
            }
            // KeyEventArgs needs a presentation source; this tries the focused element's own
            // source first, then the first active one, and drops the press when neither exists.
            var source = (target is Visual visual ? PresentationSource.FromVisual(visual) : null) ?? PresentationSource.CurrentSources.Cast<PresentationSource>().FirstOrDefault();
            if (source == null)
            {
                return;
            }
            // Raises key down and then key up, like a real keystroke.
            Raise(target, source, key, Keyboard.PreviewKeyDownEvent, Keyboard.KeyDownEvent);
            Raise(target, source, key, Keyboard.PreviewKeyUpEvent, Keyboard.KeyUpEvent);
        }

        /// <summary>
        /// 先发预览事件，未处理再发冒泡事件
        /// </summary>
        private static void Raise(UIElement target, PresentationSource source, Key key, RoutedEvent preview, RoutedEvent bubble)
        {
            var args = new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, key) { RoutedEvent = preview };
            target.RaiseEvent(args);
            // If a handler marks the preview event handled, the bubbling event is not raised, as
            // with real keyboard input; the bubbling event gets new args because the preview args
            // are already routed.
            if (!args.Handled)
            {
                target.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, key) { RoutedEvent = bubble });
            }
        }

        /// <summary>
        /// 不抢焦点的按键按钮
        /// </summary>
        public static Button KeyButton(string text, RoutedEventHandler click)
        {
            var button = new Button
            {
                Content = text,
                Focusable = false,
                MinWidth = 48,
                MinHeight = 48,
                Margin = new Thickness(2)
            };
            button.Click += click;
            return button;
        }
    }

    /// <summary>
    /// 屏幕键盘：数字、字母、退格、清空、确定
    /// </summary>
    public class VirtualKeyboard : UserControl
    {
        private static readonly string[] rows =
        {
            "1234567890",
            "QWERTYUIOP",
            "ASDFGHJKL",
            "ZXCVBNM.",
        };

        public VirtualKeyboard()
        {
            Focusable = false;
            var panel = new StackPanel();
            foreach (var row in rows)
            {
                var line = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                foreach (var c in row)
                {
                    // Copies the key text into a new local on each pass, so each lambda captures
                    // its own key.
                    var text = c.ToString();
                    line.Children.Add(KeyInput.KeyButton(text, (s, e) => KeyInput.Input(text)));
                }
                panel.Children.Add(line);
            }
            var last = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            last.Children.Add(KeyInput.KeyButton("←", (s, e) => KeyInput.Back()));
            last.Children.Add(KeyInput.KeyButton("清空", (s, e) => KeyInput.Clear()));
            // Raising Return lets Enter handlers on the focused element, or on its ancestors,
            // react to confirm.
            last.Children.Add(KeyInput.KeyButton("确定", (s, e) => KeyInput.Press(Key.Return)));
            panel.Children.Add(last);
            Content = panel;
        }
    }

    /// <summary>
    /// 屏幕键盘（V2）
    /// </summary>
    public class V2VirtualKeyboard : VirtualKeyboard
    {
    }

    /// <summary>
    /// 数字键：点击把其中的文字输入到当前文本框
    /// </summary>
    public class KeyBorder : Border
    {
        public KeyBorder()
        {
            // Not focusable, so focus stays in the text box; the transparent background makes the
            // whole border respond to the mouse, not just its text.
            Focusable = false;
            Background = Brushes.Transparent;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Uses a TextBlock child directly, or the first TextBlock inside a Panel child; any
            // other child gives null, and nothing is typed.
            var text = (Child as TextBlock)?.Text ?? (Child as Panel)?.Children.OfType<TextBlock>().FirstOrDefault()?.Text;
            if (!string.IsNullOrEmpty(text))
            {
                KeyInput.Input(text);
            }
        }
    }
}
