/*
 * Builds a text box with its own template, created in code for each instance. The template wraps
 * the text area in a border, puts optional clear and more buttons on the right, and turns the
 * border red while IsError is true. Each button's visibility follows ShowClear or ShowMore, and
 * the ClearText and More event accessors switch these on when a handler is added. OnApplyTemplate
 * finds the two buttons by their part names and turns their clicks into the bubbling ClearText and
 * More routed events. Before raising ClearText it clears the text and moves focus back to the box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 通用文本框：错误状态，清除按钮（ClearText）和更多按钮（More）
    /// </summary>
    public class CommonTextBox : TextBox
    {
        public CommonTextBox()
        {
            // Assigned as a local value, this template takes precedence over any Template a style
            // sets, so styles can change brushes and padding but not this layout.
            Template = CreateTemplate();
        }

        /// <summary>
        /// 模板：边框内为输入区，右侧为清除、更多按钮；IsError 时边框变红
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            // One converter instance serves both buttons: true gives Visible and false gives
            // Collapsed, so a hidden button takes no space.
            var converter = new BooleanToVisibilityConverter();

            // OnApplyTemplate looks this button up by the name PART_More, so renaming it here
            // leaves its clicks unhandled. The button is not focusable, so clicking it leaves
            // keyboard focus in the text.
            var more = new FrameworkElementFactory(typeof(Button), "PART_More");
            more.SetValue(DockPanel.DockProperty, Dock.Right);
            more.SetValue(ContentControl.ContentProperty, "…");
            more.SetValue(FocusableProperty, false);
            more.SetBinding(VisibilityProperty, new Binding(nameof(ShowMore)) { RelativeSource = RelativeSource.TemplatedParent, Converter = converter });

            var clear = new FrameworkElementFactory(typeof(Button), "PART_Clear");
            clear.SetValue(DockPanel.DockProperty, Dock.Right);
            clear.SetValue(ContentControl.ContentProperty, "×");
            clear.SetValue(FocusableProperty, false);
            clear.SetBinding(VisibilityProperty, new Binding(nameof(ShowClear)) { RelativeSource = RelativeSource.TemplatedParent, Converter = converter });

            // TextBox puts its editing surface into the element named PART_ContentHost, so without
            // this name the box shows no editable text.
            var host = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ContentHost");
            host.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);

            // Children docked Right stack from the outer edge inward in the order they are
            // appended. The more button therefore sits at the far right and the clear button to
            // its left, and the last child, the host, fills the remaining space.
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(more);
            dock.AppendChild(clear);
            dock.AppendChild(host);

            // The IsError trigger's setter targets the element by this name.
            var border = new FrameworkElementFactory(typeof(Border), "border");
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(dock);

            var template = new ControlTemplate(typeof(CommonTextBox)) { VisualTree = border };
            // While IsError is true, the trigger replaces the template-bound border brush with
            // red. When IsError becomes false, the control's own BorderBrush shows again.
            var error = new Trigger { Property = IsErrorProperty, Value = true };
            error.Setters.Add(new Setter(Border.BorderBrushProperty, Brushes.Red, "border"));
            template.Triggers.Add(error);
            return template;
        }

        /// <summary>
        /// 是否错误状态
        /// </summary>
        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 是否显示清除按钮（订阅了 ClearText 时显示）
        /// </summary>
        public bool ShowClear
        {
            get => (bool)GetValue(ShowClearProperty);
            set => SetValue(ShowClearProperty, value);
        }

        public static readonly DependencyProperty ShowClearProperty =
            DependencyProperty.Register(nameof(ShowClear), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 是否显示更多按钮（订阅了 More 时显示）
        /// </summary>
        public bool ShowMore
        {
            get => (bool)GetValue(ShowMoreProperty);
            set => SetValue(ShowMoreProperty, value);
        }

        public static readonly DependencyProperty ShowMoreProperty =
            DependencyProperty.Register(nameof(ShowMore), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        public static readonly RoutedEvent ClearTextEvent =
            EventManager.RegisterRoutedEvent(nameof(ClearText), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CommonTextBox));

        /// <summary>
        /// 点击清除按钮（先清空文本）
        /// </summary>
        public event RoutedEventHandler ClearText
        {
            // Adding any handler turns ShowClear on, so the button appears; removing a handler
            // leaves ShowClear as it is. Handlers that an ancestor attaches with AddHandler do not
            // pass through this accessor, so they do not show the button.
            add { AddHandler(ClearTextEvent, value); ShowClear = true; }
            remove { RemoveHandler(ClearTextEvent, value); }
        }

        public static readonly RoutedEvent MoreEvent =
            EventManager.RegisterRoutedEvent(nameof(More), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CommonTextBox));

        /// <summary>
        /// 点击更多按钮
        /// </summary>
        public event RoutedEventHandler More
        {
            // Works like ClearText: adding a handler sets ShowMore to true, and removing one
            // leaves it unchanged.
            add { AddHandler(MoreEvent, value); ShowMore = true; }
            remove { RemoveHandler(MoreEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The pattern match skips the wiring when the current template has no element with
            // this name, so the button's clicks then do nothing.
            if (GetTemplateChild("PART_Clear") is Button clear)
            {
                clear.Click += (s, e) =>
                {
                    // The text is cleared and focus returned before the event is raised, so
                    // ClearText handlers already see an empty Text.
                    Clear();
                    Focus();
                    RaiseEvent(new RoutedEventArgs(ClearTextEvent, this));
                };
            }
            if (GetTemplateChild("PART_More") is Button more)
            {
                more.Click += (s, e) => RaiseEvent(new RoutedEventArgs(MoreEvent, this));
            }
        }
    }
}
