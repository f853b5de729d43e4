/*
 * Hosts a document preview that fetches reports through the LightSwitch report service, with a
 * trimmed toolbar, and keeps a weak reference to the screen that owns it.
 */
using System;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;

using System.Windows.Markup;
using System.Windows;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Bars;
using System.Windows.Resources;
using Microsoft.LightSwitch.Framework.Client;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Presentation;

namespace DevExpress.XtraReports.LightSwitch {
    public partial class ReportViewer : UserControl {
        /// <summary>
        /// The reference is weak so the viewer does not keep its screen alive. Readers check
        /// IsAlive before they use Target.
        /// </summary>
        public WeakReference OwnerScreenReference { get; private set; }
        public ReportViewer() {
            this.InitializeComponent();
            this.Preview.Model = new ReportPreviewModel() { ServiceClientFactory = new Client.Service.LightSwitchServiceClientFactory() };

            this.Preview.BarManager.Controllers.Add(new Client.DocumentPreviewBarManagerCustomizer());
            this.Loaded += new RoutedEventHandler(ReportViewer_Loaded);
        }        
        void ReportViewer_Loaded(object sender, RoutedEventArgs e) {
            // Walks up the layout or visual tree to the element named ScreenLayoutPresenter and
            // sets its margin to zero so the viewer fills the screen area. If no such element is
            // found, nothing changes.
            FrameworkElement screenLayout = LayoutHelper.FindLayoutOrVisualParentObject(this, x => x is FrameworkElement && ((FrameworkElement)x).Name == "ScreenLayoutPresenter") as FrameworkElement;
            if (screenLayout != null)
                screenLayout.Margin = new Thickness(0);
        }      
        public void SetOwnerScreen(object screen) {
            this.OwnerScreenReference = new WeakReference(screen);
        }
    }
}
