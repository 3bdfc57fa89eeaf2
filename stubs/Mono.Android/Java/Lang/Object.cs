// Stand-in for Mono.Android's Java.Lang.Object: the base of objects that a Java peer would back.
using System;

namespace Java.Lang {
    public class Object : IDisposable {
        public Object() {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) {
        }

        public int IntValue { get; private set; }

        public static implicit operator Object(int value) {
            return new Object { IntValue = value };
        }

        public void Dispose() {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) {
        }
    }
}
