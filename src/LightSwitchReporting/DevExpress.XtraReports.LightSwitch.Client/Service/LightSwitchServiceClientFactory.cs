/*
 * Supplies report service clients that talk to the report service data source of the current
 * LightSwitch client application.
 */
using Microsoft.LightSwitch.Framework.Client;
using DevExpress.Xpf.Printing.Service;
using System.Xml.Serialization;
using DevExpress.XtraReports.Service.DataContracts;
using DevExpress.XtraPrinting;
using System.ServiceModel.Channels;
using DevExpress.XtraReports.LightSwitch;
using DevExpress.XtraReports.Native;

namespace DevExpress.XtraReports.LightSwitch.Client.Service {
    public class LightSwitchServiceClientFactory : IReportServiceClientFactory {
        public IReportServiceClient Create(System.ServiceModel.EndpointAddress serviceAddress) {
            // The endpoint address is not used. Each call creates a new data workspace and binds
            // the client to the data service found in that workspace.
            return new LightSwitchReportServiceClient() { DataService = GetReportService() };
        }
        static Microsoft.LightSwitch.IDataService GetReportService() {
            var clientApplication = ClientApplicationProvider.Current;
            return clientApplication.CreateDataWorkspace().GetProperty<Microsoft.LightSwitch.IDataWorkspace, Microsoft.LightSwitch.IDataService>(obj => obj.Details.Properties, LSConstants.XtraReportsDomainServicePropertyName);
        }
    }

}
