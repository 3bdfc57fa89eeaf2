/*
 * Sets up the dependency container when the application starts. It registers the loggers, the
 * application object, each screen presenter, a table from each presenter's platform-view interface
 * name to its Android activity type, and the services those presenters and the processing layer
 * resolve. Presenters and most services are multi-instance, so each Resolve builds a new object.
 * The navigator and the in-app purchase provider are singletons that every resolver shares.
 * Register must run before any Resolve; AndroidApplication.OnCreate calls it right after the base
 * OnCreate.
 */
using System;
using System.Linq;
using Sphere10.Framework;
using PhoneSwapper.Processing;
using PhoneSwapper.UserInterface.Android;
using PhoneSwapper.UserInterface;
using Sphere10.Android.Framework;


namespace PhoneSwapper.UserInterface {
    public class IoCRegister {

		public static void Register(ApplicationEx applicationContext) {
			SystemLog.RegisterLogger(new ConsoleLogger());
            SystemLog.RegisterLogger(new ParseLogger());

			// The same instance is registered twice, so a resolver asking for either the Android
			// Context or ApplicationEx receives this application object.
			TinyIoCContainer.Current.Register<global::Android.Content.Context>(applicationContext);
            TinyIoCContainer.Current.Register(applicationContext);

			// UI Screens
			TinyIoCContainer.Current.Register<WelcomeScreen, WelcomeScreen>().AsMultiInstance();
			// Because presenters are multi-instance, each resolve, such as an activity's in
			// OnCreate, builds a new presenter, so per-screen state like AcceptScreen's PIN does
			// not carry over.
			TinyIoCContainer.Current.Register<HowThisWorksScreen, HowThisWorksScreen>().AsMultiInstance();
            TinyIoCContainer.Current.Register<AddressBookSyncScreen, AddressBookSyncScreen>().AsMultiInstance();
            TinyIoCContainer.Current.Register<UploadSuccessScreen, UploadSuccessScreen>().AsMultiInstance();
            
            TinyIoCContainer.Current.Register<DownloadScreen, DownloadScreen>().AsMultiInstance();
            TinyIoCContainer.Current.Register<DownloadSuccessScreen, DownloadSuccessScreen>().AsMultiInstance(); 
            TinyIoCContainer.Current.Register<AcceptScreen, AcceptScreen>().AsMultiInstance();


			// UI Screen "Providers"
			TinyIoCContainer.Current.Register<Type>(typeof(AndroidWelcomeScreen), typeof(WelcomeScreen.IPlatformImplementation).FullName);
			// Each entry stores an activity Type keyed by the full name of the platform interface,
			// so the view type for a presenter can be looked up by that name. The WelcomeScreen
			// entry above follows the same scheme.
			TinyIoCContainer.Current.Register<Type>(typeof(AndroidHowThisWorksScreen), typeof(HowThisWorksScreen.IPlatformImplementation).FullName);
            TinyIoCContainer.Current.Register<Type>(typeof(AndroidAddressBookSyncScreen), typeof(AddressBookSyncScreen.IPlatformImplementation).FullName);
            TinyIoCContainer.Current.Register<Type>(typeof(AndroidDownloadScreen), typeof(DownloadScreen.IPlatformImplementation).FullName);

            TinyIoCContainer.Current.Register<Type>(typeof(AndroidUploadSuccessScreen), typeof(UploadSuccessScreen.IPlatformImplementation).FullName);
            TinyIoCContainer.Current.Register<Type>(typeof(AndroidDownloadSuccessScreen), typeof(DownloadSuccessScreen.IPlatformImplementation).FullName);
            TinyIoCContainer.Current.Register<Type>(typeof(AndroidAcceptScreen), typeof(AcceptScreen.IPlatformImplementation).FullName);
 


            // As a singleton, the navigator is one shared instance for every presenter and
            // activity, so its HUD state is common to all of them.
            TinyIoCContainer.Current.Register<IScreenNavigator, AndroidScreenNavigator>().AsSingleton();
            TinyIoCContainer.Current.Register<IAppInitializer, AppInitializer>().AsMultiInstance();
            
            
            // Generic
            TinyIoCContainer.Current.Register<IParseInitializer, AndroidParseInitializer>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IPhoneSwapperCapabilities, AndroidPhoneSwapperCapabilities>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IReachabilityProvider, AndroidReachabilityProvider>().AsMultiInstance();
            TinyIoCContainer.Current.Register<ILocationProvider, BlankLocationProvider>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IUserInformationProvider, DefaultUserInformationProvider>().AsMultiInstance();
            TinyIoCContainer.Current.Register<INotificationManager, DefaultNotificationManager>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IDeviceIdentifier, BlankDeviceIdentifier>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IUserManager, DefaultUserManager>().AsMultiInstance();
            TinyIoCContainer.Current.Register<ISyncronizationManager, DefaultSyncronizationManager>().AsMultiInstance();

            // Android Specific
            TinyIoCContainer.Current.Register<IAddressBookSyncronizer, AndroidAddressBookSyncronizer>().AsMultiInstance();
            TinyIoCContainer.Current.Register<IAddressBookDataSource, AndroidAddressBookDataSource>().AsMultiInstance();

            TinyIoCContainer.Current.Register<IPinGenerator, DefaultPinGenerator>().AsMultiInstance();
            // The purchase provider registered below depends on the hardware: when the hardware
            // name contains "goldfish" (the Android emulator) the dummy provider is used, and
            // otherwise the Android provider. Either one is a singleton.
            TinyIoCContainer.Current.Register<IAccessPassManager, DefaultAccessPassManager>().AsMultiInstance();

            // InAppPurchase Provider
            if (global::Android.OS.Build.Hardware.Contains("goldfish"))
                TinyIoCContainer.Current.Register<IInAppPurchaseProvider, DummyInAppPurchaseProvider>().AsSingleton();
            else
                TinyIoCContainer.Current.Register<IInAppPurchaseProvider, AndroidInAppPurchaseProvider> ().AsSingleton ();

            // Progress reports go to a no-op logger.
            TinyIoCContainer.Current.Register<IProgressLogger, NoOpProgressLogger>().AsMultiInstance();
		}
	}
}
