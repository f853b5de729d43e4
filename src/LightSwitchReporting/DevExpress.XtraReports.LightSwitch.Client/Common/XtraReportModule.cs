/*
 * Holds string names for the reporting module, where each global name joins a shared
 * colon-terminated prefix with a short label.
 */
namespace DevExpress.XtraReports.LightSwitch.Common {
    internal static class XtraReportModule {
        public const string Name = "DevExpress.XtraReports.LightSwitch";
        const string ModulePrefix = "DevExpress.XtraReports.LightSwitch:";

        public static class XtraReportDataSource {
            const string Name = "XtraReport DataSource";
            /// <summary>
            /// Returns the XtraReport DataSource name
            /// </summary>
            public const string GlobalName = XtraReportModule.ModulePrefix + Name;
            /// <summary>
            /// Shares GlobalName's prefix, so the two names differ only after the colon.
            /// </summary>
            public const string ButtonGlobalName = XtraReportModule.ModulePrefix + "Show Report";
        }
    }
}
