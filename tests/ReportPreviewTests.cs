/*
 * Runs ReportPreview.Show against the sample application and checks the console text it leaves:
 * the customized toolbar and every page, the service's error for a report it does not hold, the
 * exceptions for an empty name or a null model, and the factory's error when the workspace has no
 * XtraReportsServiceData service. xUnit builds a new instance for each test, so the constructor
 * installs a fresh application before every test, including after the one that replaces
 * ClientApplicationProvider.Current.
 */
using System;
using System.IO;
using DevExpress.XtraReports.LightSwitch.Client.Service;
using LightSwitchApplication;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Framework.Client;
using Xunit;

// The tests share ClientApplicationProvider.Current and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReportPreviewTests {
    public ReportPreviewTests() {
        ClientApplicationProvider.Current = Program.CreateApplication();
    }
    static string[] Show(string reportTypeName) {
        var shown = new StringWriter();
        TextWriter console = Console.Out;
        // The original writer is restored in finally, so a Show that throws does not leave later
        // tests writing into this StringWriter.
        Console.SetOut(shown);
        try {
            ReportPreview.Show(reportTypeName);
        }
        finally {
            Console.SetOut(console);
        }
        return shown.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void ShowsEveryPageOfTheReportWithTheCustomizedToolbar() {
        string[] shown = Show("LightSwitchApplication.CustomersReport");
        Assert.Equal("LightSwitchApplication.CustomersReport (toolbar: print, export)", shown[0]);
        // Compares the pages one by one after the header line, each expected with two leading
        // spaces.
        Assert.Equal(Program.SampleReports["LightSwitchApplication.CustomersReport"], shown[1..], (a, b) => b == "  " + a);
    }

    [Fact]
    public void ShowsTheServiceErrorForAReportItDoesNotHold() {
        Assert.Equal("  error: Report 'LightSwitchApplication.Missing' is not found.", Show("LightSwitchApplication.Missing")[1]);
    }

    [Fact]
    public void ThrowsForAnEmptyNameOrNoModel() {
        Assert.Throws<ArgumentNullException>(() => ReportPreview.Show(""));
        Assert.Throws<ArgumentNullException>(() => ReportPreview.Show("LightSwitchApplication.InvoiceReport", null));
    }

    [Fact]
    public void TheFactoryNeedsTheXtraReportsServiceDataDataService() {
        ClientApplicationProvider.Current = new ClientApplication(() => new DataWorkspace());
        var e = Assert.Throws<ArgumentException>(() => new LightSwitchServiceClientFactory().Create(null));
        Assert.Equal("Cannot find the XtraReportService data source. Please make sure that you added it to the application data sources.", e.Message);
    }
}
