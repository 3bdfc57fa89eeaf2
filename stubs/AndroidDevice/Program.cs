// Stand-in for the phone's screen, keys and launcher: launches the app on the phone stand-in and takes taps, typing and keys from the console.
using System;
using System.Threading;
using Android;
using PhoneSwapper.UserInterface.Android;

namespace AndroidDevice {
    static class Program {
        const string Help = "commands: tap <id> | type <id> <text> | press <button> | back | home | open | wait <text> | show | quit";
        static readonly TimeSpan WaitLimit = TimeSpan.FromSeconds(60);
        static readonly object Gate = new object();
        static string _shown = "";

        static int Main(string[] args) {
            foreach (var arg in args) {
                if (arg == "--airplane")
                    Phone.AirplaneMode = true;
                else {
                    Console.Error.WriteLine("usage: AndroidDevice [--airplane]");
                    return 2;
                }
            }
            Phone.Launch(typeof(AndroidApplication).Assembly);
            var watcher = new Thread(() => { while (true) { ShowIfChanged(); Thread.Sleep(250); } }) { IsBackground = true };
            watcher.Start();
            Console.WriteLine(Help);
            string line;
            while ((line = Console.ReadLine()) != null) {
                var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                var rest = parts.Length > 1 ? parts[1] : "";
                try {
                    switch (parts[0].ToLowerInvariant()) {
                        case "tap": Phone.Tap(rest); break;
                        case "type":
                            var field = rest.Split(' ', 2);
                            Phone.Type(field[0], field.Length > 1 ? field[1] : "");
                            break;
                        case "press": Phone.Press(rest); break;
                        case "back": Phone.Back(); break;
                        case "home": Phone.Home(); break;
                        case "open": Phone.Open(); break;
                        case "wait":
                            if (!Phone.WaitFor(rest, WaitLimit))
                                Console.WriteLine("not shown within {0} seconds: {1}", WaitLimit.TotalSeconds, rest);
                            break;
                        case "show": Show(); continue;
                        case "quit": Phone.Shutdown(); return 0;
                        default: Console.WriteLine("unknown command: {0}\n{1}", parts[0], Help); continue;
                    }
                } catch (Exception exception) when (exception is ArgumentException || exception is InvalidOperationException) {
                    Console.WriteLine(exception.Message);
                }
                ShowIfChanged();
            }
            Phone.Shutdown();
            return 0;
        }

        static void ShowIfChanged() {
            lock (Gate) {
                var screen = Phone.Describe();
                if (screen != _shown) {
                    _shown = screen;
                    Console.WriteLine(screen);
                }
            }
        }

        static void Show() {
            lock (Gate) {
                _shown = Phone.Describe();
                Console.WriteLine(_shown);
            }
        }
    }
}
