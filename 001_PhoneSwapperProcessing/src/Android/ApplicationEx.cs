using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Sphere10.Framework;

namespace PhoneSwapper.Processing.Android
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource () {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public class Attribute {
			static Attribute () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute() {
			}
		}

		public class String {
			
			// aapt resource value: 0x7f030001
			public static int ApplicationName = 2130837505;
			
			// aapt resource value: 0x7f030000
			public static int Hello = 2130837504;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}

namespace PhoneSwapper.Processing 
{
	public abstract class ApplicationEx : global::Android.App.Application
	{
		protected ApplicationEx(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			CurrentActivity = null;
			NavigationController = new UINavigationController(this);
			PropertyBag = new Dictionary<object, object>();
		}

		public override void OnCreate()
		{
			base.OnCreate();
			this.IsPaused = false;
			this.CurrentActivity = null;
		}

		public bool IsPaused {
			get;
			private set;
		}

		public Activity CurrentActivity { 
			get; 
			set; 
		}

		public UINavigationController NavigationController {
			get;
			protected set;
		}

		public IDictionary<object, object> PropertyBag {
			get;
			protected set;
		}

		public event EventHandlerEx ApplicationPaused;
		public event EventHandlerEx ApplicationResumed;

		protected virtual void OnApplicationPaused() {
		}

		protected virtual void OnApplicationResumed() {
		}

		private void FireApplicationPaused() {
			IsPaused = true;
			this.OnApplicationPaused();
			if (ApplicationPaused != null)
				ApplicationPaused();
		}

		private void FireApplicationResumed() {
			IsPaused = false;
			this.OnApplicationResumed();
			if (ApplicationResumed != null)
				ApplicationResumed();
		}

		internal void NotifyActivityPaused(Activity activity) {
			if (IsApplicationSentToBackground(activity) && !this.IsPaused)
				this.FireApplicationPaused();
		}

		internal void NotifyActivityResumed(Activity activity) {
			if (IsPaused && !IsApplicationSentToBackground(activity)) {
					this.FireApplicationResumed();
			}
		}


		private bool IsApplicationSentToBackground(Context context)
		{
			var am = (ActivityManager)context.GetSystemService(Context.ActivityService);
			var tasks = am.GetRunningTasks(1);
			if (!tasks.Any())
				return false;

			var topActivity = tasks[0].TopActivity;
			if (!topActivity.PackageName.Equals(context.PackageName))
				return true;
			return false;
		}
	}

}
