// Stand-in for Mono.Android's Android.Widget.TextView, EditText and Button: views with a text; setting it raises AfterTextChanged as Android's TextWatcher does.
using System;
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Widget {
    public class TextView : View {
        string _text = string.Empty;

        public TextView(Context context) : base(context) {
        }

        public string Text {
            get { return _text; }
            set {
                _text = value ?? string.Empty;
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
    }

    public class EditText : TextView {
        public EditText(Context context) : base(context) {
        }
    }

    public class Button : TextView {
        public Button(Context context) : base(context) {
        }
    }
}
