/*
 * Collects fixed type and property names as public string constants; the two type names are
 * namespace-qualified, while the property names stand bare.
 */
namespace DevExpress.XtraReports.Native {
	public static class LSConstants {
        public const string DataWorkspaceTypeName = "LightSwitchApplication.DataWorkspace";
        public const string XtraReportsDomainServicePropertyName = "XtraReportsServiceData";
		public const string XtraReportsDomainServiceTypeName = "LightSwitchApplication.Implementation.XtraReportsServiceDataDomainService";
		/// <summary>
		/// Both extension-property names share one prefix and differ only in their last word.
		/// </summary>
		public const string ExtensionPropertyDataSourceName = "XtraReportsForLightSwitchDataSourceName";
		public const string ExtensionPropertyCollectionName = "XtraReportsForLightSwitchCollectionName";
	}
}
