// Stand-in for Mono.Android's Android.Views.View and ViewGroup: a screen's views, built from its layout file.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Views {
    public class View : Java.Lang.Object {
        static readonly IBinder Window = new Binder();

        public View(Context context) {
            Context = context;
            Kind = GetType().Name;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Every view gets this one shared token, even one on no screen; Android gives null for a
        /// view not attached to a window.
        /// </summary>
        public IBinder WindowToken => Window;
        public event EventHandler Click;

        internal string IdName { get; set; }
        internal string Kind { get; set; }

        internal void PerformClick() {
            if (Enabled)
                Click?.Invoke(this, EventArgs.Empty);
        }

        public T FindViewById<T>(int id) where T : View {
            foreach (var view in Walk())
                if (view.Id == id)
                    return (T)view;
            return null;
        }

        // This view, then its descendants.
        internal virtual IEnumerable<View> Walk() {
            yield return this;
        }
    }

    public class ViewGroup : View {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) {
        }

        internal override IEnumerable<View> Walk() {
            yield return this;
            foreach (var child in Children)
                foreach (var view in child.Walk())
                    yield return view;
        }
    }
}
