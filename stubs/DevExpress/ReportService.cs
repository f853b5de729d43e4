// Stand-in for the XtraReports report service (the server side, a server and a renderer: not rebuilt).
// It unpacks a MessageEnvelope's Content as the LightSwitch client packs it, runs the operation of that name
// on its reports, each a type name and the text of its pages, and packs the result as the client unpacks it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using DevExpress.Xpf.Printing.Native;
using DevExpress.Xpf.Printing.Service.DataContracts;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Service.DataContracts;

namespace DevExpress.XtraReports.Service {
    public class ReportService {
        readonly Dictionary<string, string[]> reports;
        readonly Dictionary<string, string[]> documents = new Dictionary<string, string[]>();
        readonly Dictionary<string, byte[]> outputs = new Dictionary<string, byte[]>();

        public ReportService(Dictionary<string, string[]> reports) {
            this.reports = reports;
        }
        public string ProcessMessage(string content) {
            Type[] knownTypes = PrintingServiceKnownTypeContainer.GetKnownTypes(null).ToArray();
            object[] message;
            using(var stream = new MemoryStream(Convert.FromBase64String(content)))
                message = (object[])new DataContractSerializer(typeof(object[]), knownTypes).ReadObject(stream);
            MethodInfo operation = GetType().GetMethod((string)message[0], BindingFlags.NonPublic | BindingFlags.Instance);
            object result = operation.Invoke(this, BindingFlags.DoNotWrapExceptions, null, message.Skip(1).ToArray(), null);
            if(operation.ReturnType == typeof(void))
                return null;
            using(var stream = new MemoryStream()) {
                new DataContractSerializer(operation.ReturnType).WriteObject(stream, result);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// DevExpress's service returns the parameters the report declares; this stub checks only
        /// that the name is held and always answers with an empty array.
        /// </summary>
        ReportParameterContainer GetReportInformation(string reportName) {
            Find(reports, reportName, "Report");
            return new ReportParameterContainer { Parameters = new ParameterStub[0] };
        }
        DocumentId StartBuild(string reportName, IEnumerable<ParameterStub> parameters, byte[] serializedPageData) {
            return AddDocument(Find(reports, reportName, "Report"));
        }
        void StopBuild(DocumentId documentId) {
            Find(documents, documentId.Value, "Document");
        }
        /// <summary>
        /// Always reports a finished build whose page count is the length of the stored page array;
        /// DevExpress's service builds documents in the background, so a status can come back not
        /// yet completed and the client asks again.
        /// </summary>
        BuildStatus GetBuildStatus(DocumentId documentId) {
            return new BuildStatus { Completed = true, PageCount = Find(documents, documentId.Value, "Document").Length };
        }
        string GetPage(DocumentId documentId, int pageIndex) {
            return Find(documents, documentId.Value, "Document")[pageIndex];
        }
        DocumentData GetDocumentData(DocumentId documentId) {
            return new DocumentData { PageCount = Find(documents, documentId.Value, "Document").Length };
        }
        PrintId StartPrint(DocumentId documentId) {
            return new PrintId { Value = AddOutput(Encoding.UTF8.GetBytes(string.Join("\f", Find(documents, documentId.Value, "Document")))) };
        }
        void StopPrint(PrintId printId) {
            Find(outputs, printId.Value, "Print");
        }
        PrintStatus GetPrintStatus(PrintId printId) {
            Find(outputs, printId.Value, "Print");
            return new PrintStatus { Completed = true };
        }
        byte[] GetPrintDocument(PrintId printId) {
            return Find(outputs, printId.Value, "Print");
        }
        DocumentId UploadDocument(byte[] data) {
            return AddDocument(Encoding.UTF8.GetString(data).Split('\f'));
        }
        void ClearDocument(DocumentId documentId) {
            Find(documents, documentId.Value, "Document");
            documents.Remove(documentId.Value);
        }
        ExportId StartExport(DocumentId documentId, ExportFormat format, byte[] serializedExportOptions) {
            string text = format + "\n" + string.Join("\f", Find(documents, documentId.Value, "Document"));
            return new ExportId { Value = AddOutput(Encoding.UTF8.GetBytes(text)) };
        }
        ExportStatus GetExportStatus(ExportId exportId) {
            Find(outputs, exportId.Value, "Export");
            return new ExportStatus { Completed = true };
        }
        byte[] GetExportedDocument(ExportId exportId) {
            return Find(outputs, exportId.Value, "Export");
        }

        DocumentId AddDocument(string[] pages) {
            var documentId = new DocumentId { Value = Guid.NewGuid().ToString("N") };
            documents.Add(documentId.Value, pages);
            return documentId;
        }
        string AddOutput(byte[] data) {
            string id = Guid.NewGuid().ToString("N");
            outputs.Add(id, data);
            return id;
        }
        static T Find<T>(Dictionary<string, T> items, string id, string kind) {
            T item;
            if(id == null || !items.TryGetValue(id, out item))
                throw new ArgumentException(string.Format("{0} '{1}' is not found.", kind, id));
            return item;
        }
    }
}
