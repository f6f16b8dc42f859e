/*
 * Application service that, on start, adds a hidden zero-size iframe with the id _sl_historyFrame
 * to the host page's body. StopService does nothing.
 */
using System.Windows;
using System.Windows.Browser;

namespace PrismNavigationFramework
{
    public class PrismNavigationFrameworkApplicationService : IApplicationService
    {
        public void StartService(ApplicationServiceContext context)
        {
            // Check if we have not yet added the _sl_historyFrame
            var found = HtmlPage.Document.GetElementById("_sl_historyFrame");

            // The frame is added only when it is missing, so a page that already declares it keeps
            // its own, and a second start adds no duplicate.
            if (found == null)
            {
                var iframe = HtmlPage.Document.CreateElement("iframe");

                iframe.SetProperty("id", "_sl_historyFrame");
                iframe.SetStyleAttribute("visibility", "hidden");
                iframe.SetStyleAttribute("height", "0px");
                iframe.SetStyleAttribute("width", "0px");
                iframe.SetStyleAttribute("border", "0px");

                HtmlPage.Document.Body.AppendChild(iframe);
            }
        }

        public void StopService()
        {
        }
    }
}
