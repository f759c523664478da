#pragma warning disable 1591

namespace K.CashierModule.Views.Dialogs {
    
    
    /// <summary>
    /// RefundPayView
    /// </summary>
    public partial class RefundPayView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        
        #line 30 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.CashierModule.Views.Dialogs.RefundPayView Self;
        
        #line default
        #line hidden
        
        
        #line 37 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Grid grid;
        
        #line default
        #line hidden
        
        
        #line 55 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Grid conent;
        
        #line default
        #line hidden
        
        
        #line 59 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.ListBox paywaylist;
        
        #line default
        #line hidden
        
        
        #line 81 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.Pagination paywaybg;
        
        #line default
        #line hidden
        
        
        #line 91 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Grid listpay;
        
        #line default
        #line hidden
        
        
        #line 122 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Button clearBtn;
        
        #line default
        #line hidden
        
        
        #line 125 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.StackPanel edit;
        
        #line default
        #line hidden
        
        
        #line 135 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Button editdel;
        
        #line default
        #line hidden
        
        
        #line 145 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Button editComplete;
        
        #line default
        #line hidden
        
        
        #line 160 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.CommonPagination comPagination;
        
        #line default
        #line hidden
        
        
        #line 223 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.SimpleStackPanel RefundMoneyPanel;
        
        #line default
        #line hidden
        
        
        #line 229 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.TextBlock waitpaytxt;
        
        #line default
        #line hidden
        
        
        #line 249 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal System.Windows.Controls.Border stack;
        
        #line default
        #line hidden
        
        
        #line 264 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.TextBoxEx txt;
        
        #line default
        #line hidden
        
        
        #line 283 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.V2VirtualKeyboard keyboard;
        
        #line default
        #line hidden
        
        
        #line 295 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.QueryDialog querydialog;
        
        #line default
        #line hidden
        
        
        #line 325 "..\..\..\Views\Dialogs\RefundPayView.xaml"
        internal K.Controls.Controls.PopupEx popup;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.1.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TelsaTia.CashierModule;V2.0.5.0;component/views/dialogs/refundpayview.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.1.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Self = ((K.CashierModule.Views.Dialogs.RefundPayView)(target));
            
            #line 30 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            this.Self.Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
            
            #line default
            #line hidden
            return;
            case 4:
            this.grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.conent = ((System.Windows.Controls.Grid)(target));
            return;
            case 6:
            this.paywaylist = ((System.Windows.Controls.ListBox)(target));
            return;
            case 7:
            this.paywaybg = ((K.Controls.Controls.Pagination)(target));
            return;
            case 8:
            this.listpay = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.clearBtn = ((System.Windows.Controls.Button)(target));
            
            #line 122 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            this.clearBtn.Click += new System.Windows.RoutedEventHandler(this.clearBtn_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.edit = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 11:
            this.editdel = ((System.Windows.Controls.Button)(target));
            return;
            case 12:
            this.editComplete = ((System.Windows.Controls.Button)(target));
            return;
            case 13:
            this.comPagination = ((K.Controls.Controls.CommonPagination)(target));
            return;
            case 14:
            this.RefundMoneyPanel = ((K.Controls.Controls.SimpleStackPanel)(target));
            return;
            case 15:
            this.waitpaytxt = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.stack = ((System.Windows.Controls.Border)(target));
            return;
            case 17:
            this.txt = ((K.Controls.Controls.TextBoxEx)(target));
            
            #line 264 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            this.txt.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.txt_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 18:
            this.keyboard = ((K.Controls.Controls.V2VirtualKeyboard)(target));
            return;
            case 19:
            this.querydialog = ((K.Controls.Controls.QueryDialog)(target));
            return;
            case 20:
            this.popup = ((K.Controls.Controls.PopupEx)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.1.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 2:
            
            #line 100 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            ((System.Windows.Controls.Border)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.bd_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            break;
            case 3:
            
            #line 104 "..\..\..\Views\Dialogs\RefundPayView.xaml"
            ((System.Windows.Controls.Border)(target)).PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.bd_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore 1591
