using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 输入类型
    /// </summary>
    public enum TextBoxExInputType
    {
        /// <summary>
        /// 不限
        /// </summary>
        Text,
        /// <summary>
        /// 数字
        /// </summary>
        Number,
        /// <summary>
        /// 电话
        /// </summary>
        Tel
    }

    /// <summary>
    /// 扩展文本框：水印，密码框（IsPasswordBox，真实内容在 PasswordStr），输入类型
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private readonly PasswordMask mask;

        public TextBoxEx()
        {
            mask = new PasswordMask(this);
            Loaded += (s, e) =>
            {
                var layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null && waterMarkAdorner == null)
                {
                    waterMarkAdorner = new WaterMarkAdorner(this);
                    layer.Add(waterMarkAdorner);
                }
            };
        }

        private WaterMarkAdorner waterMarkAdorner;

        /// <summary>
        /// 水印
        /// </summary>
        public string WaterMark
        {
            get => (string)GetValue(WaterMarkProperty);
            set => SetValue(WaterMarkProperty, value);
        }

        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register(nameof(WaterMark), typeof(string), typeof(TextBoxEx), new PropertyMetadata(string.Empty, (d, e) => ((TextBoxEx)d).waterMarkAdorner?.InvalidateVisual()));

        /// <summary>
        /// 输入类型
        /// </summary>
        public TextBoxExInputType InputType
        {
            get => (TextBoxExInputType)GetValue(InputTypeProperty);
            set => SetValue(InputTypeProperty, value);
        }

        public static readonly DependencyProperty InputTypeProperty =
            DependencyProperty.Register(nameof(InputType), typeof(TextBoxExInputType), typeof(TextBoxEx), new PropertyMetadata(TextBoxExInputType.Text));

        /// <summary>
        /// 是否密码框
        /// </summary>
        public bool IsPasswordBox
        {
            get => (bool)GetValue(IsPasswordBoxProperty);
            set => SetValue(IsPasswordBoxProperty, value);
        }

        public static readonly DependencyProperty IsPasswordBoxProperty =
            DependencyProperty.Register(nameof(IsPasswordBox), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, OnIsPasswordBoxChanged));

        private static void OnIsPasswordBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (TextBoxEx)d;
            if ((bool)e.NewValue)
            {
                box.mask.SetPassword(box.Text);
            }
            else
            {
                box.Text = box.mask.Password;
            }
        }

        /// <summary>
        /// 真实内容（密码框时为密码，否则同 Text）
        /// </summary>
        public string PasswordStr
        {
            get => IsPasswordBox ? mask.Password : Text;
            set
            {
                if (IsPasswordBox)
                {
                    mask.SetPassword(value);
                }
                else
                {
                    Text = value;
                }
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (IsPasswordBox)
            {
                if (mask.Updating)
                {
                    return;
                }
                mask.OnTextChanged(e);
            }
            waterMarkAdorner?.InvalidateVisual();
            base.OnTextChanged(e);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // 数字、电话只收数字（电话另收 - 号）
            if (InputType != TextBoxExInputType.Text && !string.IsNullOrEmpty(e.Text))
            {
                foreach (var c in e.Text)
                {
                    if (!char.IsDigit(c) && !(InputType == TextBoxExInputType.Tel && c == '-') && !(InputType == TextBoxExInputType.Number && c == '.'))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnPreviewTextInput(e);
        }
    }

    /// <summary>
    /// 文本为空时在文本框内画出水印
    /// </summary>
    internal class WaterMarkAdorner : Adorner
    {
        private readonly TextBoxEx box;

        public WaterMarkAdorner(TextBoxEx box) : base(box)
        {
            this.box = box;
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!string.IsNullOrEmpty(box.Text) || string.IsNullOrEmpty(box.WaterMark))
            {
                return;
            }
            var text = new FormattedText(box.WaterMark, CultureInfo.CurrentUICulture, box.FlowDirection,
                new Typeface(box.FontFamily, box.FontStyle, box.FontWeight, box.FontStretch), box.FontSize, Brushes.Gray, 1.0);
            var y = Math.Max(0, (box.ActualHeight - text.Height) / 2);
            drawingContext.DrawText(text, new Point(box.Padding.Left + box.BorderThickness.Left + 4, y));
        }
    }
}
