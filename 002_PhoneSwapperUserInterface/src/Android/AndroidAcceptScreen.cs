/*
 * Shows a list of items to accept with a save button, and acts as the Android view for the
 * AcceptScreen presenter. OnCreate inflates the layout, turns save clicks into SavePressed and
 * hands this activity to the presenter through SetView. It then passes the presenter an
 * address-book payload built from the PIN and FILENAME entries of the application's property bag.
 * SetContent fills the list by wrapping the descriptors in AcceptContactsAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PhoneSwapper.Processing;
using Sphere10.Framework;
using Sphere10.Framework.Android;
using SystemLog=Sphere10.Framework.SystemLog;

namespace PhoneSwapper.UserInterface.Android {
    [Activity(Label = "Accept Download", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidAcceptScreen : InAppPurchaseActivity, AcceptScreen.IPlatformImplementation {
        #region Constructors

        public AndroidAcceptScreen() {
        }

        public AndroidAcceptScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Looks the list view up on each call, so it works only after OnCreate has set the content
        /// view. The descriptors are copied into an array, so later changes to the source sequence
        /// do not reach the adapter.
        /// </summary>
        public void SetContent(string title, IEnumerable<AcceptScreen.ContentDescriptor> descriptors) {
            var listView = FindViewById<ListView>(Resource.Id.AndroidAcceptScreen_ListView);
            listView.FastScrollEnabled = true;
            var adapter = new AcceptContactsAdapter(
                this,
                descriptors.ToArray());
            listView.Adapter = adapter;
        }

        protected override void OnResume() {
            // Required to prevent iab blowing the crap out of things 
            base.OnResume();
        }

        protected override void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidAcceptScreen);

                FindViewById<Button>(Resource.Id.AndroidAcceptScreen_SaveButton).Click +=
                    (o, e) => RaiseSavePressed();

                // Wire up the presenter
                var acceptScreen = TinyIoCContainer.Current.Resolve<AcceptScreen>();
                // SetView runs before SetPayload, so the presenter has this view by the time the
                // payload arrives.
                acceptScreen.SetView(this);

                // Setup the payload
                var application = ApplicationContext as ApplicationEx;
                if (application == null) {
                    throw new Exception("ApplicationEx is required for this screen to run");
                }
                // Each `as` cast gives null when the entry is not a string, and that null is
                // passed on to SetPayload unchecked.
                var pin = application.PropertyBag["PIN"] as string;
                var filename = application.PropertyBag["FILENAME"] as string;
                acceptScreen.SetPayload(DataObjects.SyncronizationItemType.AddressBook, filename, pin);
            } catch (Exception ex) {
                // Any setup failure ends here, including a missing ApplicationEx. The error is
                // shown, but the activity stays open with whatever was wired before the throw.
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", ex.ToDisplayString());
            }
        }


        /// <summary>
        /// Sealed and with no base call, so the default finish-on-back never runs. If nothing
        /// subscribes to BackPressed, the button does nothing.
        /// </summary>
        public sealed override void OnBackPressed() {
            RaiseBackPressedEvent();
        }

        #endregion
        #region Event Implementations
        public event Sphere10.Framework.EventHandlerEx SavePressed;

        protected void RaiseSavePressed() {
            if (SavePressed != null) {
                SavePressed();
            }
        }
        public event Sphere10.Framework.EventHandlerEx BackPressed;

        protected void RaiseBackPressedEvent() {
            var backPressed = BackPressed;
            if (backPressed != null) {
                backPressed();
            }
        }

        #endregion
    }

    /// <summary>
    /// Binds an array of descriptors to rows that show each descriptor's title and description,
    /// read by position.
    /// </summary>
    public class AcceptContactsAdapter : BaseAdapter {
        private readonly AcceptScreen.ContentDescriptor[] _data;
        private LayoutInflater _inflater;
        private Context _context;

        public AcceptContactsAdapter(Context context, AcceptScreen.ContentDescriptor[] data) {
            _context = context;
            _data = data;
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public override int Count {
            get { return _data.Length; }
        }

        public override Java.Lang.Object GetItem(int position) {
            return -1;
        }

        public override long GetItemId(int position) {
            return position;
        }

        /// <summary>
        /// Reuses convertView when Android supplies a recycled row, and inflates a new row only
        /// when it is null. Both text views are always overwritten, so no stale text survives. For
        /// example, position 2 shows _data[2].Title and _data[2].Description.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) {
            var view = convertView;
            if (view == null) {
                view = _inflater.Inflate(Resource.Layout.AcceptScreen_ContactView, null);
            }
            var titleView = view.FindViewById<TextView>(Resource.Id.AcceptScreen_ContactView_Title);
            titleView.Text = _data[position].Title;
            var descriptionView = view.FindViewById<TextView>(Resource.Id.AcceptScreen_ContactView_Description);
            descriptionView.Text = _data[position].Description;

            return view;
        }
    }
}
