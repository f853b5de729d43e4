/*
 * Lists the types the report service client's data contract serializer must know about: document,
 * print and export identifiers, parameter containers and stubs, export formats and option kinds,
 * build, export and print statuses, document data and raw bytes.
 */
namespace DevExpress.XtraReports.LightSwitch {
    static class DataContractKnownTypes {
        /// <summary>
        /// Each call starts a new enumeration over the same fixed list of types.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Type> Enumerate() {
            yield return typeof(DevExpress.Xpf.Printing.Service.DataContracts.DocumentId);
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.PrintId);
            yield return typeof(DevExpress.Xpf.Printing.Service.DataContracts.ExportId);
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.ReportParameterContainer);
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.ParameterStub);
            // The stub array is listed on its own because a serializer treats an array as a
            // separate type from its element type.
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.ParameterStub[]);
            yield return typeof(byte[]);
            yield return typeof(DevExpress.XtraPrinting.ExportFormat);
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.BuildStatus);
            yield return typeof(DevExpress.Xpf.Printing.Service.DataContracts.ExportStatus);       
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.DocumentData);
            yield return typeof(DevExpress.XtraPrinting.ExportOptionKind);
            yield return typeof(DevExpress.XtraReports.Service.DataContracts.PrintStatus);            
        }
    }
}
