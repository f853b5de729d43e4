/*
 * Drives each operation of LightSwitchReportServiceClient against the sample ReportService through
 * three chains: build, print, and upload-export-clear. It also checks that an unknown id comes
 * back as the Error of the Completed event. Within each chain a call uses the id the previous call
 * returned, so the order of the steps matters. Each test gets a new application and a new client
 * from the constructor.
 */
using System;
using System.ComponentModel;
using System.Text;
using DevExpress.Xpf.Printing.Service;
using DevExpress.Xpf.Printing.Service.DataContracts;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.LightSwitch.Client.Service;
using DevExpress.XtraReports.Service.DataContracts;
using LightSwitchApplication;
using Microsoft.LightSwitch.Framework.Client;
using Xunit;

// The client made as the preview makes it; the dispatchers run at once, so an operation's Completed event
// has been raised when its call returns.
public class ReportServiceClientTests {
    const string ReportName = "LightSwitchApplication.CustomersReport";
    readonly LightSwitchReportServiceClient client;
    public ReportServiceClientTests() {
        ClientApplicationProvider.Current = Program.CreateApplication();
        // The cast reaches the operations beyond the three that IReportServiceClient declares,
        // such as printing, export and upload.
        client = (LightSwitchReportServiceClient)new LightSwitchServiceClientFactory().Create(null);
    }
    /// <summary>
    /// Subscribes a handler that keeps the event arguments, makes the call, then reads Result,
    /// which throws when the operation failed; if the event was not raised during the call,
    /// completed is still null and reading it throws NullReferenceException.
    /// </summary>
    static T Result<T>(Action<EventHandler<ScalarOperationCompletedEventArgs<T>>> subscribe, Action call) {
        ScalarOperationCompletedEventArgs<T> completed = null;
        subscribe((s, e) => completed = e);
        call();
        return completed.Result;
    }
    /// <summary>
    /// Does what Result does for the void operations, whose events carry only an Error; null means
    /// the operation succeeded.
    /// </summary>
    static Exception Error(Action<EventHandler<AsyncCompletedEventArgs>> subscribe, Action call) {
        AsyncCompletedEventArgs completed = null;
        subscribe((s, e) => completed = e);
        call();
        return completed.Error;
    }
    DocumentId StartBuild() {
        return Result<DocumentId>(h => client.StartBuildCompleted += h, () => client.StartBuildAsync(ReportName, null, null, null));
    }

    [Fact]
    public void Builds() {
        Assert.Empty(Result<ReportParameterContainer>(h => client.GetReportInformationCompleted += h, () => client.GetReportInformationAsync(ReportName, null)).Parameters);
        DocumentId documentId = StartBuild();
        BuildStatus status = Result<BuildStatus>(h => client.GetBuildStatusCompleted += h, () => client.GetBuildStatusAsync(documentId, null));
        Assert.True(status.Completed);
        // The CustomersReport sample holds three page strings, so both the build status and the
        // document data count three, and page index 1 is the second string.
        Assert.Equal(3, status.PageCount);
        Assert.Equal(3, Result<DocumentData>(h => client.GetDocumentDataCompleted += h, () => client.GetDocumentDataAsync(documentId, null)).PageCount);
        Assert.Equal(Program.SampleReports[ReportName][1], Result<string>(h => client.GetPageCompleted += h, () => client.GetPageAsync(documentId, 1, null)));
        Assert.Null(Error(h => client.StopBuildCompleted += h, () => client.StopBuildAsync(documentId, null)));
    }

    [Fact]
    public void Prints() {
        DocumentId documentId = StartBuild();
        PrintId printId = Result<PrintId>(h => client.StartPrintCompleted += h, () => client.StartPrintAsync(documentId, null));
        Assert.True(Result<PrintStatus>(h => client.GetPrintStatusCompleted += h, () => client.GetPrintStatusAsync(printId, null)).Completed);
        byte[] printed = Result<byte[]>(h => client.GetPrintDocumentCompleted += h, () => client.GetPrintDocumentAsync(printId, null));
        // StartPrint joins the stored pages with form feeds, so the printed bytes decode to the
        // sample pages joined by \f.
        Assert.Equal(string.Join("\f", Program.SampleReports[ReportName]), Encoding.UTF8.GetString(printed));
        Assert.Null(Error(h => client.StopPrintCompleted += h, () => client.StopPrintAsync(printId, null)));
    }

    [Fact]
    public void ExportsAnUploadedDocument() {
        DocumentId documentId = Result<DocumentId>(h => client.UploadDocumentCompleted += h, () => client.UploadDocumentAsync(Encoding.UTF8.GetBytes("page 1\fpage 2"), null));
        ExportId exportId = Result<ExportId>(h => client.StartExportCompleted += h, () => client.StartExportAsync(documentId, ExportFormat.Csv, null, null));
        Assert.True(Result<ExportStatus>(h => client.GetExportStatusCompleted += h, () => client.GetExportStatusAsync(exportId, null)).Completed);
        byte[] exported = Result<byte[]>(h => client.GetExportedDocumentCompleted += h, () => client.GetExportedDocumentAsync(exportId, null));
        // The upload splits the text on the form feed into two pages, and the export puts the
        // format name and a newline ahead of those pages, joined again by a form feed.
        Assert.Equal("Csv\npage 1\fpage 2", Encoding.UTF8.GetString(exported));
        Assert.Null(Error(h => client.ClearDocumentCompleted += h, () => client.ClearDocumentAsync(documentId, null)));
    }

    [Fact]
    public void AnIdTheServiceDoesNotHoldComesBackInTheCompletedEventAndLeavesNoEnvelopeBehind() {
        var missing = new DocumentId { Value = "missing" };
        ScalarOperationCompletedEventArgs<BuildStatus> completed = null;
        client.GetBuildStatusCompleted += (s, e) => completed = e;
        client.GetBuildStatusAsync(missing, null);
        Assert.Equal("Document 'missing' is not found.", completed.Error.Message);
        // ClearDocument fails the same way, through the Error of the void operation's event.
        Assert.Equal("Document 'missing' is not found.", Error(h => client.ClearDocumentCompleted += h, () => client.ClearDocumentAsync(missing, null)).Message);
        // StartBuild succeeding after two failed operations checks that their envelopes are not
        // left pending, to be sent and fail again on the next save.
        Assert.NotNull(StartBuild());
    }
}
