/*
 * Changes the document preview toolbar by removing the bar items, and their links, named
 * exportToWindow, search and scaling. These commands are gone wherever this controller is added to
 * a bar manager.
 */
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Bars;

namespace DevExpress.XtraReports.LightSwitch.Client {
    public class DocumentPreviewBarManagerCustomizer : BarManagerController {
        protected override BarManagerActionContainer CreateActionContainer() {
            BarManagerActionContainer container = new BarManagerActionContainer();

            container.Actions.Add(new RemoveBarItemAndLinkAction(){ ItemName = "exportToWindow" });
            container.Actions.Add(new RemoveBarItemAndLinkAction(){ ItemName = "search" });
            container.Actions.Add(new RemoveBarItemAndLinkAction(){ ItemName = "scaling" });

            return container;
        }
    }
}
