/*
 * Base Android activity that keeps the application's current-activity reference on the most
 * recently created or resumed instance, and reports resume and pause to the application. On
 * destroy it clears that reference, but only if the reference is still this instance.
 */
using System;
using Android.App;
using Sphere10.Framework;

namespace PhoneSwapper.Processing
{
	public abstract class ActivityEx: global::Android.App.Activity
	{
		protected ActivityEx() : base()
		{
			
		}

		protected ActivityEx(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			
		}

		protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			TinyIoCContainer.Current.Register<global::Android.App.Activity>(this);
			// The null check covers a missing context; a context that is not an ApplicationEx
			// makes this cast throw.
			var app = (ApplicationEx)this.ApplicationContext;
			if (app == null)
				return;


			// Only claims an empty slot here, because OnResume will set it anyway.
			if (app.CurrentActivity == null)
			{
				SetCurrent();
			}
		}

		protected override void OnResume()
		{
			this.SetCurrent();
			var app = (ApplicationEx)this.ApplicationContext;
			if (app != null)
				app.NotifyActivityResumed(this);
			
			base.OnResume();
		}
		
		protected override void OnPause()
		{
			var app = (ApplicationEx)this.ApplicationContext;
			if (app != null)
				app.NotifyActivityPaused(this);
			
			base.OnPause();
		}
		
		protected override void OnDestroy()
		{
			this.ClearReferences();
			base.OnDestroy();
		}
		
		private void ClearReferences()
		{
			var app = (ApplicationEx)this.ApplicationContext;
			if (app == null)
				return;


			var activity = app.CurrentActivity;
			// The check keeps a destroyed activity from clearing a newer activity's reference.
			if (activity != null && activity.Equals(this))
			{
				app.CurrentActivity = null;
			}

		}
		
		private void SetCurrent()
		{
			var app = (ApplicationEx)this.ApplicationContext;
			if (app != null)
				app.CurrentActivity = this;
		}
	}
}
