// Keeps a page's state in Session, as ValtaVik.WebPage asks (SessionPageStatePersister), for the
// example's pages under Mono, whose SessionPageStatePersister throws NotImplementedException.
// A page overrides PageStatePersister with it; the form carries only the key of the state.
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace ExampleSite
{
    public class SessionStatePersister : PageStatePersister
    {
        private const string Field = "__SESSIONVIEWSTATE";

        public SessionStatePersister(Page page) : base(page)
        {
        }

        public override void Load()
        {
            string key = Page.Request.Form[Field];
            Pair state = key == null ? null : Page.Session["PageState/" + key] as Pair;
            if (state == null) return;
            ViewState = state.First;
            ControlState = state.Second;
        }

        public override void Save()
        {
            string key = Guid.NewGuid().ToString("N");
            Page.Session["PageState/" + key] = new Pair(ViewState, ControlState);
            // Like ASP.NET's, it keeps the states of the last nine pages of a session.
            Queue<string> keys = Page.Session["PageState/keys"] as Queue<string> ?? new Queue<string>();
            keys.Enqueue(key);
            while (keys.Count > 9) Page.Session.Remove("PageState/" + keys.Dequeue());
            Page.Session["PageState/keys"] = keys;
            Page.ClientScript.RegisterHiddenField(Field, key);
        }
    }
}
