// Stand-in for AjaxControlToolkit's ModalPopupExtender (the toolkit is served by no registry here):
// only the members the page sets. It shows the popup control over a full-page background of
// BackgroundCssClass once Show() is called, and again whenever the target control is clicked;
// the cancel control hides it.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        private const string ClientScript =
            "function modalPopupExtender(target, popup, cancel, backgroundCss, shown) {\n" +
            "  var panel = document.getElementById(popup), background = document.createElement('div');\n" +
            "  background.className = backgroundCss;\n" +
            "  background.style.cssText = 'position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000;display:none';\n" +
            "  document.body.appendChild(background);\n" +
            "  panel.style.position = 'fixed'; panel.style.left = '50%'; panel.style.top = '50%';\n" +
            "  panel.style.transform = 'translate(-50%,-50%)'; panel.style.zIndex = 10001;\n" +
            "  function show() { background.style.display = panel.style.display = 'block'; return false; }\n" +
            "  function hide() { background.style.display = panel.style.display = 'none'; return false; }\n" +
            "  document.getElementById(target).onclick = show;\n" +
            "  document.getElementById(cancel).onclick = hide;\n" +
            "  if (shown) show();\n" +
            "}\n";

        private bool shown;

        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }
        public string BackgroundCssClass { get; set; }

        public void Show()
        {
            shown = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(ModalPopupExtender), "modalPopupExtender", ClientScript, true);
            Page.ClientScript.RegisterStartupScript(typeof(ModalPopupExtender), UniqueID, string.Format(
                "modalPopupExtender('{0}', '{1}', '{2}', '{3}', {4});", ClientIDOf(TargetControlID), ClientIDOf(PopupControlID),
                ClientIDOf(CancelControlID), BackgroundCssClass, shown ? "true" : "false"), true);
        }

        // The page names controls by ID or by UniqueID; either is looked up from here outwards.
        private string ClientIDOf(string id)
        {
            for (Control container = NamingContainer; container != null; container = container.NamingContainer)
            {
                Control control = container.FindControl(id);
                if (control != null)
                    return control.ClientID;
            }
            return id;
        }
    }
}
