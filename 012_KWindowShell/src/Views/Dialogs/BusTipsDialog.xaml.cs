/*
 * Code-behind for a tips dialog that shows one to three buttons, with their labels taken from the
 * TipsModel of a BusTipsViewModel. When the control loads, it takes the view model from
 * DataContext, lays out the buttons and the title, and takes keyboard focus. It also hooks
 * UpdateEvent so that later updates redo the layout. Enter and Escape run the commands of the ok
 * and close buttons, depending on EnterKeyText and on how many buttons there are.
 */
using K.Controls.Controls;
using K.WindowShell.ViewModels.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// BusTipsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BusTipsDialog : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded when DataContext is a BusTipsViewModel. OnKeyDown reads
        /// it without a check, so it must be set before keys are handled.
        /// </summary>
        BusTipsViewModel vm;
        /// <summary>
        /// The ok button's width from the XAML, captured on the first InitBtn call before the
        /// one-button layout changes it to 484. The two- and three-button layouts restore this
        /// width.
        /// </summary>
        double? okbtnWidth;
        public BusTipsDialog()
        {
            InitializeComponent();

        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                //enter
                case System.Windows.Input.Key.Return:
                    {
                        // The comparison ignores case, so "enter" also matches. For any other
                        // text, Enter is left unhandled and passed on to the base class.
                        if (string.Compare(vm.TipsModel.EnterKeyText, "Enter", true) == 0)
                        {
                            this.okbtn.Command.Execute(null);
                            e.Handled = true;
                        }
                    }
                    break;
                case System.Windows.Input.Key.Escape:
                    {
                        // With a single button the close button is collapsed, so Escape only runs
                        // its command when EnterKeyText is "Esc". With more buttons, Escape always
                        // runs close. Escape is never marked handled.
                        if (vm.TipsModel.BtnInfos.Count == 1)
                        {
                            if (string.Compare(vm.TipsModel.EnterKeyText, "Esc", true) == 0)
                            {
                                this.closebtn.Command.Execute(null);
                            }
                        }
                        else
                        {
                            this.closebtn.Command.Execute(null);
                        }


                    }
                    break;
            }
            base.OnKeyDown(e);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.grid.Apply();
             
            if (this.DataContext is BusTipsViewModel vm)
            {
                this.vm = vm;
                //初始化是否显示关闭按钮
                InitUI();

                // The control needs focus before OnKeyDown can receive Return and Escape.
                this.Focusable = true;
                this.Focus();

                // Each load replaces the handler. The string argument is ignored, and the layout
                // is rebuilt from the current TipsModel.
                this.vm.UpdateEvent = new Action<string>(o =>
                {
                    InitUI();
                });
            }


        }
        private void InitUI()
        {

            InitBtn();
            //是否显示标题
            if (string.IsNullOrEmpty(this.vm.TipsModel.Title))
            {
                // Only ever collapsed here. A title that becomes non-empty on a later update stays
                // hidden.
                this.tbTitle.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// 设置按钮显示
        /// </summary>
        private void InitBtn()
        {
            if (vm != null)
            {
                if (okbtnWidth == null)
                {
                    okbtnWidth = okbtn.Width;
                }
                // BtnInfos[0] goes to the ok button when there is one button, and to the close
                // button otherwise. For example, ["Cancel","OK"] shows Cancel on close and OK on
                // ok. Any other count leaves the buttons unchanged.
                switch (vm.TipsModel.BtnInfos.Count)
                {
                    case 1:
                        {
                            this.okbtn.Content = this.vm.TipsModel.BtnInfos[0];
                            okbtn.Width = 484;
                            this.closebtn.Visibility = Visibility.Collapsed;
                            this.trybtn.Visibility = Visibility.Collapsed;
                            break;
                        }

                    case 2:
                        {
                            this.closebtn.Content = this.vm.TipsModel.BtnInfos[0];
                            this.okbtn.Content = this.vm.TipsModel.BtnInfos[1];
                            okbtn.Width = okbtnWidth.Value;
                            this.closebtn.Visibility = Visibility.Visible;
                            this.trybtn.Visibility = Visibility.Collapsed;
                            break;
                        }

                    case 3:
                        {
                            this.closebtn.Content = this.vm.TipsModel.BtnInfos[0];
                            this.okbtn.Content = this.vm.TipsModel.BtnInfos[1];
                            this.trybtn.Content = this.vm.TipsModel.BtnInfos[2];
                            okbtn.Width = okbtnWidth.Value;
                            this.closebtn.Visibility = Visibility.Visible;
                            this.trybtn.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }
    }

}
