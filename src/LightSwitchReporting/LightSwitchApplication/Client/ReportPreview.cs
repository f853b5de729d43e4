/*
 * Opens a named report in its own preview window. It sets up the given model, or a new one, to
 * fetch the report through the LightSwitch report service.
 */
using DevExpress.Xpf.Printing;
using System;
using System.Windows;
using LightSwitchApplication;
using DevExpress.XtraReports.LightSwitch.Client.Service;
using DevExpress.XtraReports.LightSwitch.Client;
using Microsoft.LightSwitch.Threading;
namespace LightSwitchApplication {
    public static class ReportPreview {
        public static void Show(string reportTypeName) {
            ReportPreview.Show(reportTypeName, new ReportPreviewModel());
        }
        public static void Show(string reportTypeName, ReportPreviewModel model) {
            // Arguments are checked on the calling thread, so bad input throws before any work is
            // queued.
            if (string.IsNullOrEmpty(reportTypeName)) throw new ArgumentNullException("reportTypeName");
            if (model == null) throw new ArgumentNullException("model");
            DocumentPreviewWindow previewWindow = null;
            // The window is built, bound and shown on the main dispatcher. Show returns before the
            // window appears, and the model is changed on that thread.
            Dispatchers.Main.BeginInvoke(() => {
                previewWindow = new DevExpress.Xpf.Printing.DocumentPreviewWindow();
                previewWindow.Preview.BarManager.Controllers.Add(new DocumentPreviewBarManagerCustomizer());
                model.ServiceClientFactory = new LightSwitchServiceClientFactory();
                model.ReportName = reportTypeName;
                previewWindow.Model = model;
                
                model.CreateDocument();
                previewWindow.Show();
            });
        }
    }
}
