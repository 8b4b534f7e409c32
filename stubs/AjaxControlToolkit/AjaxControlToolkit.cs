// Stand-in for the AjaxControlToolkit extenders (the toolkit is not served here), with only what the
// pages use: ModalPopupExtender shows and hides its popup panel on the server (Show/Hide, or a click
// on its target button); AutoCompleteExtender offers its text box the suggestions of its web method.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }
        public string OkControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        public bool DropShadow { get; set; }

        bool Shown
        {
            get { return ViewState["Shown"] as bool? ?? false; }
            set { ViewState["Shown"] = value; }
        }

        public void Show() { Shown = true; }
        public void Hide() { Shown = false; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IButtonControl target = NamingContainer.FindControl(TargetControlID ?? "") as IButtonControl;
            if (target != null)
                target.Click += delegate { Show(); };
            foreach (string id in new[] { CancelControlID, OkControlID })
            {
                IButtonControl close = NamingContainer.FindControl(id ?? "") as IButtonControl;
                if (close != null)
                    close.Click += delegate { Hide(); };
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control popup = NamingContainer.FindControl(PopupControlID ?? "");
            // Unlike the toolkit, which renders the panel and shows or hides it in the browser,
            // this stub sets Visible on the server. A hidden popup is therefore not rendered, and
            // opening it takes a post-back.
            if (popup != null)
                popup.Visible = Shown;
        }
    }

    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public int MinimumPrefixLength { get; set; }
        public int CompletionInterval { get; set; }
        public int CompletionSetCount { get; set; }
        public bool EnableCaching { get; set; }
        public bool FirstRowSelected { get; set; }
        public string CompletionListCssClass { get; set; }
        public string CompletionListItemCssClass { get; set; }
        public string CompletionListHighlightedItemCssClass { get; set; }
        public string DelimiterCharacters { get; set; }
        public string OnClientItemSelected { get; set; }

        // The script goes through the ScriptManager, so that it runs again after an UpdatePanel's async post-back
        // (MS AJAX does not run inline scripts of the panel's new content).
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control target = NamingContainer.FindControl(TargetControlID ?? "");
            if (target == null)
                return;
            string list = ClientID + "_list", url = ResolveUrl(ServicePath) + "/" + ServiceMethod;
            // Unlike the toolkit's own popup list, suggestions go to an HTML datalist. Only
            // prefixText is posted, and the count, interval and caching settings are ignored.
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, "(function(){var box=document.getElementById('" + target.ClientID
                + "');box.setAttribute('list','" + list + "');box.addEventListener('input',function(){if(box.value.length<" + Math.Max(1, MinimumPrefixLength)
                + ")return;fetch('" + url + "',{method:'POST',headers:{'Content-Type':'application/json; charset=utf-8'},body:JSON.stringify({prefixText:box.value})})"
                + ".then(function(r){return r.json();}).then(function(r){var l=document.getElementById('" + list + "');l.innerHTML='';(r.d||[]).forEach(function(v){var o=document.createElement('option');o.value=v;l.appendChild(o);});});});})();", true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (NamingContainer.FindControl(TargetControlID ?? "") != null)
                writer.Write("<datalist id=\"" + ClientID + "_list\"></datalist>");
        }
    }
}
