// Stand-in for Mono.Android's main Looper: the phone's one UI thread, its work queue and the SynchronizationContext that brings awaits back to it.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Runtime;

namespace Android.OS {
    internal sealed class Looper : SynchronizationContext {
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(60);
        readonly object _gate = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly Thread _thread;
        bool _busy, _quit;

        internal Looper() {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
            _thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Call(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        // Work posted after Quit is dropped, as a dead process runs nothing.
        internal void Enqueue(Action action) {
            lock (_gate) {
                if (_quit)
                    return;
                _queue.Enqueue(action);
                Monitor.PulseAll(_gate);
            }
        }

        void Loop() {
            SetSynchronizationContext(this);
            while (true) {
                Action action;
                lock (_gate) {
                    while (_queue.Count == 0 && !_quit) {
                        _busy = false;
                        Monitor.PulseAll(_gate);
                        Monitor.Wait(_gate);
                    }
                    if (_quit) {
                        _busy = false;
                        Monitor.PulseAll(_gate);
                        return;
                    }
                    action = _queue.Dequeue();
                    _busy = true;
                }
                Guard(action);
            }
        }

        // An exception escaping a UI-thread callback goes to the app's raiser; the loop goes on.
        internal static void Guard(Action action) {
            try {
                action();
            } catch (Exception e) {
                AndroidEnvironment.Raise(e);
            }
        }

        // Runs f on the UI thread and hands its result or exception back to the caller.
        internal T Call<T>(Func<T> f) {
            if (IsCurrent)
                return f();
            lock (_gate) {
                if (_quit)
                    throw new InvalidOperationException("The phone's UI thread has stopped (Shutdown)");
            }
            var result = default(T);
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            Enqueue(() => {
                try {
                    result = f();
                } catch (Exception e) {
                    error = ExceptionDispatchInfo.Capture(e);
                } finally {
                    done.Set();
                }
            });
            if (!done.Wait(Patience))
                throw new TimeoutException("The UI thread has not answered for 60 s (application not responding)");
            error?.Throw();
            return result;
        }

        // Returns once the queue is empty and nothing was posted for 20 ms, so work that the last
        // callback handed to another thread (a dialog's waiting task) has had time to post back.
        internal void WaitIdle() {
            if (IsCurrent)
                return;
            var deadline = DateTime.UtcNow + Patience;
            lock (_gate) {
                while (!_quit) {
                    if (_busy || _queue.Count > 0) {
                        var left = deadline - DateTime.UtcNow;
                        if (!Monitor.Wait(_gate, left > TimeSpan.Zero ? left : TimeSpan.Zero))
                            throw new TimeoutException("The UI thread has not been idle for 60 s (application not responding)");
                    } else if (!Monitor.Wait(_gate, 20)) {
                        return;
                    }
                }
            }
        }

        internal void Quit() {
            lock (_gate) {
                _quit = true;
                _queue.Clear();
                Monitor.PulseAll(_gate);
            }
            if (!IsCurrent)
                _thread.Join(Patience);
        }
    }
}
