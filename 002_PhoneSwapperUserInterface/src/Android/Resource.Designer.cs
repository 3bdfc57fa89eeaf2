#pragma warning disable 1591

namespace PhoneSwapper.UserInterface.Android
{
	/// <summary>
	///  This is client side code that can be used to reference the sources defined in the Native interface 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			PhoneSwapper.DataObjects.Android.Resource.String.ApplicationName = global::PhoneSwapper.UserInterface.Android.Resource.String.ApplicationName;
			PhoneSwapper.DataObjects.Android.Resource.String.Hello = global::PhoneSwapper.UserInterface.Android.Resource.String.Hello;
			PhoneSwapper.Processing.Android.Resource.String.ApplicationName = global::PhoneSwapper.UserInterface.Android.Resource.String.ApplicationName;
			PhoneSwapper.Processing.Android.Resource.String.Hello = global::PhoneSwapper.UserInterface.Android.Resource.String.Hello;
			Sphere10.Android.Resource.String.ApplicationName = global::PhoneSwapper.UserInterface.Android.Resource.String.ApplicationName;
			Sphere10.Android.Resource.String.Hello = global::PhoneSwapper.UserInterface.Android.Resource.String.Hello;
			Sphere10.Framework.Android.Resource.String.ApplicationName = global::PhoneSwapper.UserInterface.Android.Resource.String.ApplicationName;
			Sphere10.Framework.Android.Resource.String.Hello = global::PhoneSwapper.UserInterface.Android.Resource.String.Hello;
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int DownloadFromCloudLarge = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int DownloadFromCloudSmall = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int HowThisWorks = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int infoIcon = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int launchimage_640x960 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int phoneSwapprLogo144 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int smiley = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int SyncAddressBook = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int UploadToCloudLarge = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int UploadToCloudSmall = 2130837513;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f060001
			public const int AcceptScreen_ContactView_Description = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int AcceptScreen_ContactView_Title = 2131099648;
			
			// aapt resource value: 0x7f060003
			public const int AndroidAcceptScreen_ListView = 2131099651;
			
			// aapt resource value: 0x7f060002
			public const int AndroidAcceptScreen_SaveButton = 2131099650;
			
			// aapt resource value: 0x7f060007
			public const int AndroidDownloadButton = 2131099655;
			
			// aapt resource value: 0x7f060009
			public const int AndroidDownloadPIN = 2131099657;
			
			// aapt resource value: 0x7f06000f
			public const int AndroidInfoButton = 2131099663;
			
			// aapt resource value: 0x7f06000a
			public const int AndroidNextButton = 2131099658;
			
			// aapt resource value: 0x7f06000c
			public const int AndroidPINTextView = 2131099660;
			
			// aapt resource value: 0x7f06000e
			public const int AndroidSyncAddressBookButton = 2131099662;
			
			// aapt resource value: 0x7f060006
			public const int AndroidUploadButton = 2131099654;
			
			// aapt resource value: 0x7f06000d
			public const int AndroidUploadInfoButton = 2131099661;
			
			// aapt resource value: 0x7f06000b
			public const int AndroidWebView = 2131099659;
			
			// aapt resource value: 0x7f060013
			public const int CancelButton = 2131099667;
			
			// aapt resource value: 0x7f060011
			public const int ConsumeButton = 2131099665;
			
			// aapt resource value: 0x7f060015
			public const int InventoryButton = 2131099669;
			
			// aapt resource value: 0x7f060010
			public const int PurchaseButton = 2131099664;
			
			// aapt resource value: 0x7f060012
			public const int SkuButton = 2131099666;
			
			// aapt resource value: 0x7f060014
			public const int UnavailableButton = 2131099668;
			
			// aapt resource value: 0x7f060008
			public const int imageView1 = 2131099656;
			
			// aapt resource value: 0x7f060004
			public const int scroll = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int textView1 = 2131099653;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int AcceptScreen_ContactView = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AndroidAcceptScreen = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AndroidAddressBookSyncScreen = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int AndroidDownloadScreen = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int AndroidDownloadSuccessScreen = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int AndroidHowThisWorksScreen = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int AndroidUploadSuccessScreen = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int AndroidWelcomeScreen = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int Main = 2130903048;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f040001
			public const int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040003
			public const int Cancel = 2130968579;
			
			// aapt resource value: 0x7f040005
			public const int Consume = 2130968581;
			
			// aapt resource value: 0x7f040000
			public const int Hello = 2130968576;
			
			// aapt resource value: 0x7f040002
			public const int Purchase = 2130968578;
			
			// aapt resource value: 0x7f040007
			public const int Purchases = 2130968583;
			
			// aapt resource value: 0x7f040006
			public const int Sku = 2130968582;
			
			// aapt resource value: 0x7f040004
			public const int Unavailable = 2130968580;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f050001
			public const int PIN = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int Theme_Splash = 2131034112;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
