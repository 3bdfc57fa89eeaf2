// Stand-in for Mono.Android's Android.Widget.ListView and BaseAdapter: a list whose rows its adapter makes.
using Android.Content;
using Android.Views;

namespace Android.Widget {
    public class ListView : ViewGroup {
        BaseAdapter _adapter;

        public ListView(Context context) : base(context) {
        }

        public bool FastScrollEnabled { get; set; }

        // Each row is made by the adapter, as the list lays them out.
        public BaseAdapter Adapter {
            get { return _adapter; }
            set {
                _adapter = value;
                Children.Clear();
                for (var position = 0; value != null && position < value.Count; position++)
                    Children.Add(value.GetView(position, null, this));
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }
}
