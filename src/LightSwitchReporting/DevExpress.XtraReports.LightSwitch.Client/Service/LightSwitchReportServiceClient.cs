/*
 * Tunnels report building, printing and export requests through a LightSwitch data service instead
 * of calling a service directly. Each public Async method passes a method name and its arguments
 * to CallServiceAsync. On the data service's dispatcher, that method adds a MessageEnvelopes
 * entity, writes the name and arguments into its Content as Base64 DataContract XML, saves
 * changes, and, for calls that return a value, deserializes whatever Content holds after the save.
 * The envelope is then deleted, and the matching completed event is raised on the main dispatcher.
 */
using System.IO;
using System.Linq;
using DevExpress.XtraReports.Service.DataContracts;
using DevExpress.Xpf.Printing.Native;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Microsoft.LightSwitch;
using DevExpress.XtraReports.Native;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Framework.Client;
using DevExpress.Xpf.Printing.Service;
using Microsoft.LightSwitch.Threading;
using DevExpress.XtraReports.LightSwitch.Client.Service;
using DocumentId = DevExpress.Xpf.Printing.Service.DataContracts.DocumentId;
using ExportId = DevExpress.Xpf.Printing.Service.DataContracts.ExportId;
using ExportStatus = DevExpress.Xpf.Printing.Service.DataContracts.ExportStatus;

namespace DevExpress.XtraReports.LightSwitch.Client.Service {
    public class LightSwitchReportServiceClient : IReportServiceClient, IExportServiceClient {
        /// <summary>
        /// DataService is set once here and every later call goes through it, so each instance
        /// works against its own data workspace.
        /// </summary>
        public LightSwitchReportServiceClient() {
            DataService = GetReportService();
        }

        /// <summary>
        /// Arguments are packed in array order after the method name, so
        /// GetReportInformation("Sales") sends ["GetReportInformation", "Sales"].
        /// </summary>
        public void GetReportInformationAsync(string reportName, object asyncState) {
            CallServiceAsync("GetReportInformation", new object[] { reportName }, GetReportInformationCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<ReportParameterContainer>> GetReportInformationCompleted;

        public void StartBuildAsync(string reportName, IEnumerable<ParameterStub> parameters, byte[] serializedPageData, object asyncState) {
            CallServiceAsync("StartBuild", new object[] { reportName, parameters, serializedPageData }, StartBuildCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<DocumentId>> StartBuildCompleted;

        public void StopBuildAsync(DocumentId documentId, object asyncState) {
            CallServiceAsync("StopBuild", new object[] { documentId }, StopBuildCompleted, asyncState);
        }
        public event EventHandler<AsyncCompletedEventArgs> StopBuildCompleted;

        public void GetBuildStatusAsync(DocumentId documentId, object asyncState) {
            CallServiceAsync("GetBuildStatus", new object[] { documentId }, GetBuildStatusCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<BuildStatus>> GetBuildStatusCompleted;

        /// <summary>
        /// pageIndex is boxed into the object array and serialized as an int element next to the
        /// DocumentId.
        /// </summary>
        public void GetPageAsync(DocumentId documentId, int pageIndex, object asyncState) {
            CallServiceAsync("GetPage", new object[] { documentId, pageIndex }, GetPageCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<string>> GetPageCompleted;

        public void GetDocumentDataAsync(DocumentId documentId, object asyncState) {
            CallServiceAsync("GetDocumentData", new object[] { documentId }, GetDocumentDataCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<DocumentData>> GetDocumentDataCompleted;

        public void StartPrintAsync(DocumentId documentId, object asyncState) {
            CallServiceAsync("StartPrint", new object[] { documentId }, StartPrintCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<PrintId>> StartPrintCompleted;

        public void StopPrintAsync(PrintId printId, object asyncState) {
            CallServiceAsync("StopPrint", new object[] { printId }, StopPrintCompleted, asyncState);
        }
        public event EventHandler<AsyncCompletedEventArgs> StopPrintCompleted;

        public void GetPrintStatusAsync(PrintId printId, object asyncState) {
            CallServiceAsync("GetPrintStatus", new object[] { printId }, GetPrintStatusCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<PrintStatus>> GetPrintStatusCompleted;

        public void GetPrintDocumentAsync(PrintId printId, object asyncState) {
            CallServiceAsync("GetPrintDocument", new object[] { printId }, GetPrintDocumentCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<byte[]>> GetPrintDocumentCompleted;

        public void UploadDocumentAsync(Byte[] data, object asyncState) {
            CallServiceAsync("UploadDocument", new object[] { data }, UploadDocumentCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<DevExpress.Xpf.Printing.Service.DataContracts.DocumentId>> UploadDocumentCompleted;

        public void ClearDocumentAsync(DevExpress.Xpf.Printing.Service.DataContracts.DocumentId documentId, object asyncState) {
            CallServiceAsync("ClearDocument", new object[] { documentId }, ClearDocumentCompleted, asyncState);
        }
        public event EventHandler<AsyncCompletedEventArgs> ClearDocumentCompleted;

        public void StartExportAsync(DevExpress.Xpf.Printing.Service.DataContracts.DocumentId documentId, DevExpress.XtraPrinting.ExportFormat format, byte[] serializedExportOptions, object asyncState) {
            CallServiceAsync("StartExport", new object[] { documentId, format, serializedExportOptions }, StartExportCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<ExportId>> StartExportCompleted;

        public void GetExportStatusAsync(ExportId exportId, object asyncState) {
            CallServiceAsync("GetExportStatus", new object[] { exportId }, GetExportStatusCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<ExportStatus>> GetExportStatusCompleted;

        public void GetExportedDocumentAsync(ExportId exportId, object asyncState) {
            CallServiceAsync("GetExportedDocument", new object[] { exportId }, GetExportedDocumentCompleted, asyncState);
        }
        public event EventHandler<ScalarOperationCompletedEventArgs<byte[]>> GetExportedDocumentCompleted;

        /// <summary>
        /// CallServiceAsync dereferences DataService.Details, so this must be non-null before any
        /// Async method is called.
        /// </summary>
        internal IDataService DataService { get; set; }
        /// <summary>
        /// The static constructor runs before the first instance is created, so the known types are
        /// registered before any PackMessage call reads them back through GetKnownTypes.
        /// </summary>
        static LightSwitchReportServiceClient() {
            PrintingServiceKnownTypeContainer.RegisterKnownTypes(DataContractKnownTypes.Enumerate());
        }
        public void Abort() {

        }
        public void CloseAsync() {

        }
        /// <summary>
        /// Creates a new data workspace from the current client application and picks the data
        /// service out of its properties by the constant property name.
        /// </summary>
        private static IDataService GetReportService() {
            var client = ClientApplicationProvider.Current;
            return DetailObjectHelper.GetProperty<IDataWorkspace, IDataService>(client.CreateDataWorkspace(), obj => obj.Details.Properties, LSConstants.XtraReportsDomainServicePropertyName);
        }
        /// <summary>
        /// If no handler is attached, nothing is queued. Otherwise the handler runs later on the
        /// main dispatcher, not inside the dispatcher callback that made the service call.
        /// </summary>
        protected void RaiseScalarOperationCompleted<T>(EventHandler<ScalarOperationCompletedEventArgs<T>> completedEvent, object result, Exception exception, bool cancelled, object asyncState) {
            if(completedEvent != null)
                Dispatchers.Main.BeginInvoke(() => completedEvent(this, new ScalarOperationCompletedEventArgs<T>(result, exception, false, asyncState)));
        }
        /// <summary>
        /// Same as the scalar variant but carries no result. Handlers run on the main dispatcher
        /// through BeginInvoke.
        /// </summary>
        protected void RaiseVoidOperationCompleted(EventHandler<AsyncCompletedEventArgs> completedEvent, Exception exception, bool cancelled, object asyncState) {
            if(completedEvent != null)
                Dispatchers.Main.BeginInvoke(() => completedEvent(this, new AsyncCompletedEventArgs(exception, false, asyncState)));
        }
        /// <summary>
        /// The serializer is built for the runtime type object[], so every argument's type must be
        /// a primitive or appear in knownTypes, or WriteObject throws. Base64 lets the XML bytes be
        /// stored in a string Content property.
        /// </summary>
        private static string PackMessage(object[] arguments, params Type[] knownTypes) {
            var serializer = new DataContractSerializer(arguments.GetType(), knownTypes);
            using(var stream = new MemoryStream()) {
                serializer.WriteObject(stream, arguments);
                stream.Position = 0;
                // ToArray copies all written bytes regardless of Position.
                byte[] bytes = stream.ToArray();
                return Convert.ToBase64String(bytes);
            }
        }
        /// <summary>
        /// Reverses PackMessage. A malformed Base64 string throws FormatException, which
        /// CallServiceAsync catches and reports through the completed event.
        /// </summary>
        private object UnpackMessage(string message, Type type, params Type[] knownTypes) {
            var bytes = Convert.FromBase64String(message);
            using(var stream = new MemoryStream(bytes)) {
                DataContractSerializer serializer = new DataContractSerializer(type, knownTypes);
                return serializer.ReadObject(stream);
            }
        }
        /// <summary>
        /// Flow: add an envelope, pack the method name plus the parameters, save, then read Content
        /// back as TResult. The envelope is deleted on success and failure alike, and the outcome
        /// is reported asynchronously.
        /// </summary>
        private void CallServiceAsync<TResult>(string methodName, object[] parameters, EventHandler<ScalarOperationCompletedEventArgs<TResult>> completedEvent, object asyncState) {
            DataService.Details.Dispatcher.BeginInvoke(() => {
                try {
                    // dynamic is needed because IEntityObject exposes no Content property
                    // statically, so Content and Delete are bound at run time.
                    dynamic dynamicMessageEnvelope = AddNewMessageEnvelope();
                    TResult result;
                    try {
                        dynamicMessageEnvelope.Content = PackMessage(UnionParameters(methodName, parameters), PrintingServiceKnownTypeContainer.GetKnownTypes(null).ToArray());
                        DataService.SaveChanges();
                        // Content is read after SaveChanges, and the value found there is
                        // deserialized as TResult with no extra known types.
                        result = (TResult)UnpackMessage(dynamicMessageEnvelope.Content, typeof(TResult));
                    }
                    finally {
                        // Runs even when packing or saving throws, so a failed call still deletes
                        // its envelope.
                        dynamicMessageEnvelope.Delete();
                    }
                    RaiseScalarOperationCompleted(completedEvent, result, null, false, asyncState);
                }
                catch(Exception e) {
                    // Fatal exceptions are rethrown on the dispatcher. All others reach
                    // subscribers as the event's error, with a null result.
                    if(DiagnosticUtility.IsFatal(e))
                        throw;
                    RaiseScalarOperationCompleted(completedEvent, null, e, false, asyncState);
                }
            });
        }
        /// <summary>
        /// Void-returning counterpart: it packs and saves the same way but never reads Content
        /// back.
        /// </summary>
        private void CallServiceAsync(string methodName, object[] parameters, EventHandler<AsyncCompletedEventArgs> completedEvent, object asyncState) {
            DataService.Details.Dispatcher.BeginInvoke(() => {
                try {
                    dynamic dynamicMessageEnvelope = AddNewMessageEnvelope();
                    try {
                        dynamicMessageEnvelope.Content = PackMessage(UnionParameters(methodName, parameters), PrintingServiceKnownTypeContainer.GetKnownTypes(null).ToArray());
                        DataService.SaveChanges();
                    }
                    finally {
                        dynamicMessageEnvelope.Delete();
                    }
                    // Reached only if packing and SaveChanges succeeded. Completion is reported
                    // with no error.
                    RaiseVoidOperationCompleted(completedEvent, null, false, asyncState);
                }
                catch(Exception e) {
                    if(DiagnosticUtility.IsFatal(e))
                        throw;
                    // Any non-fatal failure, including one thrown by Delete, is reported with the
                    // exception.
                    RaiseVoidOperationCompleted(completedEvent, e, false, asyncState);
                }
            });
        }
        /// <summary>
        /// Looks up the MessageEnvelopes entity set by name on every call and adds a fresh entity
        /// to it, so concurrent calls each get their own envelope.
        /// </summary>
        IEntityObject AddNewMessageEnvelope() {
            var set = DetailObjectHelper.GetProperty<IDataService, IEntitySet>(DataService, obj => obj.Details.Properties, "MessageEnvelopes");
            return set.AddNew();
        }
        /// <summary>
        /// The method name always comes first, for example StopBuild(id) yields ["StopBuild", id].
        /// A null parameters array would make AddRange throw, but every caller here passes a
        /// non-null array.
        /// </summary>
        static object[] UnionParameters(string methodName, object[] parameters) {
            var list = new List<object>();
            list.Add(methodName);
            list.AddRange(parameters);
            return list.ToArray();
        }
    }
}
