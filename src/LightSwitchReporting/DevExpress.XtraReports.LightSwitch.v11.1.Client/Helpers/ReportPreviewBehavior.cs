/*
 * Attached properties that link a ReportViewer to its LightSwitch screen and to the report it
 * shows. Setting ModelCustomizerOwner stores the screen weakly on the viewer. Setting
 * ReportTypeName names the report on the preview model, lets the screen adjust the model, and
 * starts building the document. The screen hook runs only if the owner was already stored when the
 * name is set.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.Service;
using DevExpress.Xpf.Printing.Service;
using DevExpress.XtraReports.Service.DataContracts;
using DevExpress.XtraReports.LightSwitch.Client.Service;
using DevExpress.XtraReports.LightSwitch.Client;
using System.Reflection;

namespace DevExpress.XtraReports.LightSwitch {
    public static class ReportPreviewBehavior {
        public static readonly DependencyProperty ReportTypeNameProperty = DependencyProperty.RegisterAttached("ReportTypeName", typeof(string), typeof(ReportPreviewBehavior), new PropertyMetadata(null, new PropertyChangedCallback(OnReportTypeNameChanged)));
        public static string GetReportTypeName(DependencyObject obj) {
            return (string)obj.GetValue(ReportTypeNameProperty);
        }
        public static void SetReportTypeName(DependencyObject obj, string value) {
            obj.SetValue(ReportTypeNameProperty, value);
        }

        private static void OnReportTypeNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            ReportViewer reportViewer = sender as ReportViewer;
            // Both callbacks reject any target that is not a ReportViewer, since they need its
            // preview and its owner reference.
            if(reportViewer == null) throw new NotSupportedException();

            DocumentPreview preview = reportViewer.Preview;
            string reportTypeName = e.NewValue as string;
            // A null or empty name, or a preview without a model, returns early, so clearing the
            // binding does not rebuild the document.
            if(preview.Model == null || string.IsNullOrEmpty(reportTypeName)) return;

            var model = (ReportPreviewModel)preview.Model;
            model.ReportName = reportTypeName;
            if(reportViewer.OwnerScreenReference != null && reportViewer.OwnerScreenReference.IsAlive) {
                object hostScreen = reportViewer.OwnerScreenReference.Target;
                // A screen may declare an instance method CustomizeReportPreviewModel, public or
                // not, that takes the model as its single argument. It is found by reflection and
                // called before the document is created. Screens without it are skipped.
                var customizeReportPreviewModel = hostScreen.GetType().GetMethod("CustomizeReportPreviewModel", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if(customizeReportPreviewModel != null)
                    customizeReportPreviewModel.Invoke(hostScreen, new object[] { preview.Model });
            }
            model.CreateDocument();
        }

        public static readonly DependencyProperty ModelCustomizerOwnerProperty = DependencyProperty.RegisterAttached("ModelCustomizerOwner", typeof(object), typeof(ReportPreviewBehavior), new PropertyMetadata(null, new PropertyChangedCallback(OnModelCustomizerOwnerChanged)));
        public static object GetModelCustomizerOwner(DependencyObject obj) {
            return obj.GetValue(ModelCustomizerOwnerProperty);
        }
        public static void SetModelCustomizerOwner(DependencyObject obj, object value) {
            obj.SetValue(ModelCustomizerOwnerProperty, value);
        }

        private static void OnModelCustomizerOwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(!(d is ReportViewer)) throw new NotSupportedException();
            // A null owner is ignored, so any screen reference stored earlier stays in place.
            if(e.NewValue == null) return;

            ReportViewer reportViewer = (ReportViewer)d;
            reportViewer.SetOwnerScreen(e.NewValue);
        }
    }
}
