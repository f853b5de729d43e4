// Stand-in for DevExpress's document preview (the product's maker, not to be had here), written from its callers:
// the model builds a document through the report service client, and the window writes to the console what it shows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Printing.Service;
using DevExpress.Xpf.Printing.Service.DataContracts;

namespace DevExpress.Xpf.Printing {
    public class ReportPreviewModel {
        public IReportServiceClientFactory ServiceClientFactory { get; set; }
        public string ReportName { get; set; }
        public List<string> Pages { get; } = new List<string>();
        public Exception Error { get; private set; }

        public void CreateDocument() {
            Pages.Clear();
            Error = null;
            IReportServiceClient client = ServiceClientFactory.Create(null);
            DocumentId documentId = null;
            client.StartBuildCompleted += (s, e) => {
                if(Succeeded(e))
                    client.GetBuildStatusAsync(documentId = e.Result, null);
            };
            client.GetBuildStatusCompleted += (s, e) => {
                if(!Succeeded(e)) return;
                if(!e.Result.Completed)
                    client.GetBuildStatusAsync(documentId, null);
                else for(int i = 0; i < e.Result.PageCount; i++)
                    client.GetPageAsync(documentId, i, null);
            };
            client.GetPageCompleted += (s, e) => {
                if(Succeeded(e))
                    Pages.Add(e.Result);
            };
            client.StartBuildAsync(ReportName, null, null, null);
        }
        bool Succeeded(AsyncCompletedEventArgs e) {
            if(e.Error != null)
                Error = e.Error;
            return e.Error == null;
        }
    }

    public class DocumentPreview {
        public object Model { get; set; }
        public BarManager BarManager { get; } = new BarManager();
    }

    public class DocumentPreviewWindow {
        public DocumentPreview Preview { get; } = new DocumentPreview();
        public ReportPreviewModel Model {
            get { return (ReportPreviewModel)Preview.Model; }
            set { Preview.Model = value; }
        }
        /// <summary>
        /// Writes the report name, the toolbar items the controllers' actions leave, any error and
        /// the pages to the console, then returns; DevExpress's DocumentPreviewWindow is a WPF
        /// window, and its Show puts the preview on screen.
        /// </summary>
        public void Show() {
            foreach(BarManagerController controller in Preview.BarManager.Controllers)
                controller.Execute(Preview.BarManager);
            Console.WriteLine("{0} (toolbar: {1})", Model.ReportName, string.Join(", ", Preview.BarManager.Items));
            if(Model.Error != null)
                Console.WriteLine("  error: " + Model.Error.Message);
            foreach(string page in Model.Pages)
                Console.WriteLine("  " + page);
        }
    }
}

namespace DevExpress.Xpf.Bars {
    public class BarManager {
        public List<BarManagerController> Controllers { get; } = new List<BarManagerController>();
        // The names of the preview toolbar's items.
        public List<string> Items { get; } = new List<string> { "print", "export", "exportToWindow", "search", "scaling" };
    }
    public abstract class BarManagerController {
        protected abstract BarManagerActionContainer CreateActionContainer();
        public void Execute(BarManager manager) {
            foreach(RemoveBarItemAndLinkAction action in CreateActionContainer().Actions)
                action.Execute(manager);
        }
    }
    public class BarManagerActionContainer {
        public List<RemoveBarItemAndLinkAction> Actions { get; } = new List<RemoveBarItemAndLinkAction>();
    }
    public class RemoveBarItemAndLinkAction {
        public string ItemName { get; set; }
        public void Execute(BarManager manager) {
            manager.Items.Remove(ItemName);
        }
    }
}
