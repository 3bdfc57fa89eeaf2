// Stand-in for Sphere10.Framework's argument-less and one-argument event delegates.
namespace Sphere10.Framework {
    public delegate void EventHandlerEx();
    public delegate void EventHandlerEx<T>(T arg);
}
