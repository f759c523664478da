#pragma warning disable 1591

namespace K.CashierModule.Views.Dialogs {
    
    
    /// <summary>
    /// ScanOrderDialog
    /// </summary>
    public partial class ScanOrderDialog : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 25 "..\..\..\Views\Dialogs\ScanOrderDialog.xaml"
        internal System.Windows.Controls.Grid grid;
        
        #line default
        #line hidden
        
        
        #line 86 "..\..\..\Views\Dialogs\ScanOrderDialog.xaml"
        internal System.Windows.Shapes.Path CashAnimation_Path1;
        
        #line default
        #line hidden
        
        
        #line 119 "..\..\..\Views\Dialogs\ScanOrderDialog.xaml"
        internal K.Controls.Controls.CommonTextBox txt;
        
        #line default
        #line hidden
        
        
        #line 135 "..\..\..\Views\Dialogs\ScanOrderDialog.xaml"
        internal System.Windows.Controls.Button btnquery;
        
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
            System.Uri resourceLocater = new System.Uri("/TelsaTia.CashierModule;V2.0.5.0;component/views/dialogs/scanorderdialog.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\Dialogs\ScanOrderDialog.xaml"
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
            ((K.CashierModule.Views.Dialogs.ScanOrderDialog)(target)).Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
            return;
            case 2:
            this.grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.CashAnimation_Path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.txt = ((K.Controls.Controls.CommonTextBox)(target));
            return;
            case 5:
            this.btnquery = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
