/*
 * Keeps its own stack of activity types alongside Android's back stack and starts activities
 * through intents to move forward, back, or to the first screen. It requires the application
 * context to be an ApplicationEx. That object's CurrentActivity serves as the context for starting
 * activities and for applying transition animations. Pushing adds a type and then starts it.
 * Popping drops entries and brings the new top back with ClearTop, and popping the last entry
 * finishes the current activity.
 */
using System;
using Android.App;
using Android.Content;
using System.Collections.Generic;
using System.Linq;

namespace PhoneSwapper.Processing
{

    /// <summary>
    /// Forward keeps the platform's default transition, Backward slides left-to-right, and Fade
    /// cross-fades.
    /// </summary>
    public enum AnimationType
    {
        Forward,
        Backward,
        Fade
    }

    public class UINavigationController
    {
        private readonly Context _rootContext;
        private readonly ApplicationEx _applicationEx;
        /// <summary>
        /// The top entry is the activity type meant to be showing; entries are types, not activity
        /// instances.
        /// </summary>
        private readonly Stack<Type> _navigationStack;

        /// <summary>
        /// Throws unless the root context's ApplicationContext is an ApplicationEx.
        /// </summary>
        internal UINavigationController(Context rootContext)
        {
            _rootContext = rootContext;
            _applicationEx = rootContext.ApplicationContext as ApplicationEx;
            if (_applicationEx == null)
                throw new Exception("UINavigationController only works with ApplicationEx derived ApplicationContext's");
            _navigationStack = new Stack<Type>();
        }

        /// <summary>
        /// Exposes the live stack itself, which enumerates from the top entry down.
        /// </summary>
        public IEnumerable<Type> ActivityStack
        {
            get { return _navigationStack; }
        }

        public void PushActivity(Type activityType, AnimationType animation = AnimationType.Forward, bool clearTask = false)
        {
            // The type check runs before the push, so a rejected type leaves the stack unchanged.
            if (!typeof(ActivityEx).IsAssignableFrom(activityType))
                throw new Exception("UINavigationController only works with ActivityEx derived Activities");
            _navigationStack.Push(activityType);
            ShowActivity(activityType, animation, true, clearTask);
        }

        /// <summary>
        /// Empties the stack and starts the activity in a cleared task, so afterwards the stack
        /// holds only this type.
        /// </summary>
        public void ClearAllThenPushActivity(Type activityType, AnimationType animation = AnimationType.Forward)
        {
            _navigationStack.Clear();
            PushActivity(activityType, animation, true);
        }

        public void PopActivity(AnimationType animation = AnimationType.Backward)
        {
            // An empty stack has nothing to pop, so the call is ignored.
            if (!_navigationStack.Any())
                return;

            _navigationStack.Pop();
            // Popping the only entry leaves nothing to show, so the current activity is finished;
            // this path requires CurrentActivity to be set.
            if (!_navigationStack.Any())
                _applicationEx.CurrentActivity.Finish();
            else
                ShowActivity(_navigationStack.Peek(), animation, false);
        }

        public void PopToFirst(AnimationType animation = AnimationType.Fade)
        {
            // With zero or one entry, there is no earlier screen to return to.
            if (_navigationStack.Count <= 1)
                return;
            // For example, a stack of A, B and C with C on top becomes just A, and A is then
            // started with ClearTop.
            while (_navigationStack.Count > 1)
                _navigationStack.Pop();
            ShowActivity(_navigationStack.Peek(), animation, false);
        }

        private void ShowActivity(Type activityType, AnimationType animation, bool forPush, bool clearTask = false)
        {
            // Prefers the current activity as the starting context and falls back to the root
            // context when no activity is set.
            var startContext = _applicationEx.CurrentActivity as Context ?? _rootContext;
            var intent = new Intent(startContext, activityType);

            var flags = forPush
                ? default(ActivityFlags) // add to existing activity stack
                : ActivityFlags.ClearTop; // bring the existing activity back to the top
            if (_applicationEx.CurrentActivity == null)
                flags |= ActivityFlags.NewTask; // must set if the hosting activity is not tied to the application context
            if (clearTask)
                flags |= ActivityFlags.NewTask | ActivityFlags.ClearTask; // the platform's screens close too, as the stack was cleared
            intent.SetFlags(flags);
            startContext.StartActivity(intent);

            // apply animation only if in gui thread (have current context to apply animation over)
            if (_applicationEx.CurrentActivity != null) {
                switch (animation) {
                    case AnimationType.Forward:
                        // Forward overrides nothing, so the platform's default transition plays.
                        break;
                    case AnimationType.Backward:
                                _applicationEx.CurrentActivity.OverridePendingTransition(
                                    global::Android.Resource.Animation.SlideInLeft, global::Android.Resource.Animation.SlideOutRight);
                        break;
                    case AnimationType.Fade:
                                _applicationEx.CurrentActivity.OverridePendingTransition(
                                    global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
