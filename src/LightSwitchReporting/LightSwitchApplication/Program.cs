/*
 * Builds the sample application that the preview and the tests run on: its one data service,
 * XtraReportsServiceData, sends each saved MessageEnvelope's Content through a ReportService
 * holding SampleReports and writes the reply back into that same field. Main installs the
 * application as ClientApplicationProvider.Current before it shows any preview, and the tests
 * install it the same way.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraReports.Service;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Framework.Client;

namespace LightSwitchApplication {
    // The host's part: the application whose data service XtraReportsServiceData saves its MessageEnvelopes
    // to the report service, then a preview window for each report type name given on the command line.
    public static class Program {
        public static readonly Dictionary<string, string[]> SampleReports = new Dictionary<string, string[]> {
            { "LightSwitchApplication.CustomersReport", new[] { "Customers, page 1: Alfreds Futterkiste, Ana Trujillo", "Customers, page 2: Antonio Moreno, Around the Horn", "Customers, page 3: Berglunds snabbköp" } },
            { "LightSwitchApplication.InvoiceReport", new[] { "Invoice 10248: 3 items, total 440.00" } }
        };

        public static IClientApplication CreateApplication() {
            // One ReportService, with its documents and outputs, is captured by the lambda and
            // shared by every workspace the lambda creates, so an id returned through one
            // workspace is still found through another.
            var reportService = new ReportService(SampleReports);
            return new ClientApplication(() => new DataWorkspace().AddDataService("XtraReportsServiceData",
                new DataService(entity => {
                    // dynamic reaches the Content field through Entity.TryGetMember and
                    // TrySetMember, and the null that a void operation returns is written back as
                    // the new Content.
                    dynamic envelope = entity;
                    envelope.Content = reportService.ProcessMessage(envelope.Content);
                }).AddEntitySet("MessageEnvelopes", "Content")));
        }

        public static void Main(string[] args) {
            ClientApplicationProvider.Current = CreateApplication();
            foreach(string reportTypeName in args) {
                // What Show throws for one name, such as ArgumentNullException for an empty name,
                // is printed, and the remaining names still get their previews.
                try {
                    ReportPreview.Show(reportTypeName);
                }
                catch(Exception e) {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
