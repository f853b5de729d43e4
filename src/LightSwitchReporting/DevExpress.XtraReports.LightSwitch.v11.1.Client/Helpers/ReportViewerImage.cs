/*
 * Exported through MEF as the LightSwitch resource provider for the report viewer control, and it
 * returns that control's image.
 */
using Microsoft.LightSwitch.BaseServices.ResourceService;
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace DevExpress.XtraReports.LightSwitch {
    [ResourceProvider("DevExpress.XtraReports.LightSwitch.ReportViewer")]
    [Export(typeof(IResourceProvider))]
    public class ReportViewerImageProvider : IResourceProvider {
        /// <summary>
        /// Both arguments are ignored. Every request builds a new BitmapImage from the same
        /// relative component path inside the assembly.
        /// </summary>
        public object GetResource(string resourceId, System.Globalization.CultureInfo cultureInfo) {
            string uri = @"/DevExpress.XtraReports.LightSwitch.v11.1.Client;component/Resources/ControlImages/ReportViewer.png";
            return new BitmapImage(new Uri(uri, UriKind.Relative));
        }
    }
}
