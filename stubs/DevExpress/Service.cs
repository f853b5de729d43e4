// Stand-in for DevExpress's report service client contracts and data contracts (the product's maker, not to be had here),
// written from their callers: only the members that the client, the preview and the report service use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using DevExpress.Xpf.Printing.Service.DataContracts;
using DevExpress.XtraReports.Service.DataContracts;

namespace DevExpress.Xpf.Printing.Service {
    public interface IReportServiceClientFactory {
        IReportServiceClient Create(System.ServiceModel.EndpointAddress serviceAddress);
    }
    /// <summary>
    /// Declares only the build and page operations; DevExpress's interface also declares the
    /// service's other operations, such as printing and export, together with their Completed
    /// events.
    /// </summary>
    public interface IReportServiceClient {
        void StartBuildAsync(string reportName, IEnumerable<ParameterStub> parameters, byte[] serializedPageData, object asyncState);
        event EventHandler<ScalarOperationCompletedEventArgs<DocumentId>> StartBuildCompleted;
        void GetBuildStatusAsync(DocumentId documentId, object asyncState);
        event EventHandler<ScalarOperationCompletedEventArgs<BuildStatus>> GetBuildStatusCompleted;
        void GetPageAsync(DocumentId documentId, int pageIndex, object asyncState);
        event EventHandler<ScalarOperationCompletedEventArgs<string>> GetPageCompleted;
    }
    public interface IExportServiceClient {
    }
    public class ScalarOperationCompletedEventArgs<T> : AsyncCompletedEventArgs {
        readonly object result;
        public ScalarOperationCompletedEventArgs(object result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState) {
            this.result = result;
        }
        public T Result {
            get {
                RaiseExceptionIfNecessary();
                return (T)result;
            }
        }
    }
}

namespace DevExpress.Xpf.Printing.Native {
    public static class PrintingServiceKnownTypeContainer {
        static readonly List<Type> knownTypes = new List<Type>();
        public static void RegisterKnownTypes(IEnumerable<Type> types) {
            knownTypes.AddRange(types);
        }
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider) {
            return knownTypes;
        }
    }
    public static class DiagnosticUtility {
        public static bool IsFatal(Exception e) {
            return e is OutOfMemoryException || e is InsufficientExecutionStackException;
        }
    }
}

namespace DevExpress.Xpf.Printing.Service.DataContracts {
    [DataContract]
    public class DocumentId {
        [DataMember] public string Value { get; set; }
    }
    [DataContract]
    public class ExportId {
        [DataMember] public string Value { get; set; }
    }
    [DataContract]
    public class ExportStatus {
        [DataMember] public bool Completed { get; set; }
    }
}

namespace DevExpress.XtraReports.Service.DataContracts {
    [DataContract]
    public class PrintId {
        [DataMember] public string Value { get; set; }
    }
    [DataContract]
    public class PrintStatus {
        [DataMember] public bool Completed { get; set; }
    }
    [DataContract]
    public class BuildStatus {
        [DataMember] public bool Completed { get; set; }
        [DataMember] public int PageCount { get; set; }
    }
    [DataContract]
    public class DocumentData {
        [DataMember] public int PageCount { get; set; }
    }
    [DataContract]
    public class ReportParameterContainer {
        [DataMember] public ParameterStub[] Parameters { get; set; }
    }
    [DataContract]
    public class ParameterStub {
    }
}

namespace DevExpress.XtraPrinting {
    public enum ExportFormat { Pdf, Xls, Xlsx, Rtf, Html, Txt, Csv, Image }
    // Nothing reads its values.
    public enum ExportOptionKind { }
}
