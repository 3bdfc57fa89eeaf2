// Stand-in for Sphere10.Framework's settings: one XML file per settings class in the phone's storage, with [DefaultValue] defaults.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Sphere10.Framework {
    public abstract class SettingsObject {
        internal string FilePath;

        // Defaults are set here, so XmlSerializer (which builds through this constructor) keeps them for
        // properties the file leaves out, including values it omitted for being equal to their default.
        protected SettingsObject() {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
                var defaultValue = property.GetCustomAttribute<DefaultValueAttribute>();
                if (defaultValue != null && property.CanWrite)
                    property.SetValue(this, defaultValue.Value);
            }
        }

        public void Save() {
            lock (GlobalSettings.Lock) {
                var path = FilePath ?? GlobalSettings.PathOf(GetType());
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                XmlProvider.WriteToFile(path, this, FileMode.Create);
            }
        }
    }

    public static class GlobalSettings {
        internal static readonly object Lock = new object();
        static readonly Dictionary<Type, SettingsObject> _instances = new Dictionary<Type, SettingsObject>();

        public static T Get<T>() where T : SettingsObject, new() {
            lock (Lock) {
                if (_instances.TryGetValue(typeof(T), out var cached))
                    return (T)cached;
                var path = PathOf(typeof(T));
                var settings = File.Exists(path) ? XmlProvider.ReadFromFile<T>(path) : new T();
                settings.FilePath = path;
                _instances[typeof(T)] = settings;
                return settings;
            }
        }

        public static void Clear() {
            lock (Lock) {
                _instances.Clear();
                var folder = Folder();
                if (Directory.Exists(folder))
                    foreach (var file in Directory.GetFiles(folder, "*.xml"))
                        File.Delete(file);
            }
        }

        internal static string PathOf(Type type) {
            return Path.Combine(Folder(), type.FullName + ".xml");
        }

        static string Folder() {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Sphere10.Framework");
        }
    }
}
