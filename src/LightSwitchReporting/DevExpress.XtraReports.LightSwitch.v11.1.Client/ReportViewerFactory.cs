/*
 * Creates the LightSwitch report viewer control from a XAML data template. The template binds the
 * screen as the model customizer owner and the content item's value as the report type name.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.LightSwitch.Presentation;
using System.Windows.Markup;
using System.Windows.Controls;

namespace DevExpress.XtraReports.LightSwitch {
    [ControlFactory("DevExpress.XtraReports.LightSwitch:ReportViewer")]
    [Export(typeof(Microsoft.LightSwitch.Presentation.IControlFactory))]
    public class ReportViewerFactory : Microsoft.LightSwitch.Presentation.IControlFactory {
        /// <summary>
        /// string.Format puts the assembly suffix into the namespace mapping. The doubled braces
        /// become single braces, so the bindings survive formatting.
        /// </summary>
        private static string ControlTemplate = string.Format("<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:DevExpress.XtraReports.LightSwitch;assembly=DevExpress.XtraReports.LightSwitch{0}.Client\"><ctl:ReportViewer ctl:ReportPreviewBehavior.ModelCustomizerOwner=\"{{Binding Screen}}\" ctl:ReportPreviewBehavior.ReportTypeName=\"{{Binding Value}}\"/></DataTemplate>", ".v11.1");
        private DataTemplate dataTemplate;
        public DataTemplate DataTemplate {
            get {
                if(dataTemplate == null) {
                    // Parsed once per factory instance, on first access, and reused after that.
                    dataTemplate = XamlReader.Parse(ControlTemplate) as DataTemplate;
                }
                return dataTemplate;
            }
        }
        /// <summary>
        /// Returning null supplies no separate display-mode template.
        /// </summary>
        public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem) {
            return null;
        }
    }
}
