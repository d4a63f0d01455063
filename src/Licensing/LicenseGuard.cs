/*
 * Grants component licences as a LicenseProvider. GetLicense reads the licence bytes kept for the
 * requesting type's assembly, checks their RSA signature before parsing them into a LicenseData,
 * and when an expiry is set hands that licence to an ExpirationChecker whose one-shot timer fires
 * at expiry. Static helpers wrap loading an RSA key from XML, SHA-1 signature checks, message
 * boxes, enabling a window, and ending the process. All static state is set once in the static
 * constructor, and ScheduledChecker holds only the most recently scheduled checker.
 */
namespace Licensing
{
     internal partial class LicenseGuard : global::System.ComponentModel.LicenseProvider
     {
		private static global::System.Collections.SortedList CachedTable;
		private static global::System.Collections.SortedList SecondTable;
		private static byte[] EmptyBytes;
		private static byte[] DerivedKey;
		private static byte[] SecondKey;
		private static string FourthText;
		private static object PendingObject;
		private static string SixthText;
		private static string PendingText;
		private static string SeventhText;
		private static bool PendingFlagA;
		private static string ThirdText;
		private static bool ThirdFlag;
		private static string EighthText;
		private static bool FifthFlag;
		private static string SecondText;
		private static bool SixthFlag;
		private static string FifthText;
		private static bool SeventhFlag;
		private static string NinthText;
		private static bool FourthFlag;

		/// <summary>
		/// The expiry check of the granted licence: held here, so that its timer is not collected before it
		/// fires.
		/// </summary>
		private static ExpirationChecker ScheduledChecker;

        /// <summary>
        /// Runs once, before the first use of any static member, so every list and buffer exists
        /// and every text and flag starts empty or false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static LicenseGuard()
		{
			CachedTable = new global::System.Collections.SortedList();
			SecondTable = new global::System.Collections.SortedList();
			EmptyBytes = new global::System.Byte[0];
			DerivedKey = new byte[32];
			SecondKey = new byte[16];
			FourthText = "";
			PendingObject = null;
			SixthText = "";
			PendingText = "";
			SeventhText = "";
			PendingFlagA = false;
			ThirdText = "";
			ThirdFlag = false;
			EighthText = "";
			FifthFlag = false;
			SecondText = "";
			SixthFlag = false;
			FifthText = "";
			SeventhFlag = false;
			NinthText = "";
			FourthFlag = false;
		}

		/// <summary>
		/// Called by LicenseManager for a class marked [LicenseProvider(typeof(LicenseGuard))]: grants the
		/// licence beside its assembly when the product's key signed it, and schedules its expiry.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override global::System.ComponentModel.License GetLicense(global::System.ComponentModel.LicenseContext context, global::System.Type type, object instance, bool allowExceptions)
		{
			// The licence is looked up by the assembly that declares the requested type, not by
			// the type itself, so every licensed class in one assembly shares a file.
			byte[] licenseBytes = global::LicenseHost.LicenseContext.GetInstance().ReadLicense(type.Assembly);
			LicenseData licenseData = new LicenseData();
			// The && short-circuits: LoadLicense parses only bytes whose signature has already
			// been verified.
			if (licenseData.VerifySignature(licenseBytes) && licenseData.LoadLicense(licenseBytes))
			{
				// DateTime.MinValue marks a licence with no expiry, which is granted without any
				// timer.
				if (licenseData.ExpiryDate != global::System.DateTime.MinValue)
				{
					// An expiry two hours ahead gives 7,200,000 ms; an expiry already past gives a
					// negative span, clamped to 0 so the timer fires at once.
					long dueTime = global::System.Math.Max(0L, (long)(licenseData.ExpiryDate - global::System.DateTime.Now).TotalMilliseconds);
					// A Timer's due time reaches 4294967294 ms at the most.
					if (dueTime <= 4294967294L)
					{
						// When the due time is over the limit, about 49.7 days ahead, no checker
						// is made and the licence is still granted.
						ExpirationChecker checker = new ExpirationChecker(licenseData, type.Assembly);
						// A period of Timeout.Infinite makes the callback run once, with a null
						// state argument.
						checker.CheckTimer = new global::System.Threading.Timer(new global::System.Threading.TimerCallback(checker.ValidateLicense), null, dueTime, global::System.Threading.Timeout.Infinite);
						// Each grant with a schedulable expiry replaces the reference to any
						// earlier checker.
						ScheduledChecker = checker;
					}
				}
				// The parsed LicenseData is itself the License handed back to LicenseManager.
				return licenseData;
			}
			// As the LicenseProvider contract requires, a refusal throws only when the caller
			// allows exceptions, and otherwise returns null.
			if (allowExceptions)
			{
				throw new global::System.ComponentModel.LicenseException(type);
			}
			return null;
		}

		/// <summary>
		/// The RSA public key whose XML text the string store holds.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Security.Cryptography.RSACryptoServiceProvider DecodeKey(string keyXml)
		{
			global::System.Security.Cryptography.RSACryptoServiceProvider key = new global::System.Security.Cryptography.RSACryptoServiceProvider();
			// Malformed key XML makes FromXmlString throw a CryptographicException rather than
			// yield a half-loaded key.
			key.FromXmlString(keyXml);
			return key;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool VerifyData(global::System.Security.Cryptography.RSACryptoServiceProvider key, byte[] content, byte[] signature)
		{
			// The content is hashed with SHA-1 and checked against the signature. A mismatch
			// returns false instead of throwing.
			return key.VerifyData(content, new global::System.Security.Cryptography.SHA1CryptoServiceProvider(), signature);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ShowMessage(string message)
		{
			// MessageBox.Show is modal and blocks the calling thread until the user closes the
			// box.
			global::System.Windows.Forms.MessageBox.Show(message);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetWindowEnabled(global::System.IntPtr handle, bool enabled)
		{
			// Control.FromHandle returns null for a handle that is not a control of this process,
			// so such a handle ends in a NullReferenceException.
			global::System.Windows.Forms.Control.FromHandle(handle).Enabled = enabled;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.IntPtr GetCurrentProcessHandle()
		{
			return global::System.Diagnostics.Process.GetCurrentProcess().Handle;
		}

		/// <summary>
		/// Ends this process, the one whose handle its callers pass, with that exit code.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void TerminateProcess(global::System.IntPtr handle, int exitCode)
		{
			// The handle argument is not read, because Environment.Exit always ends the calling
			// process with the given exit code.
			global::System.Environment.Exit(exitCode);
		}

		internal delegate void ActivateCompletedHandler(object sender, ActivateCompletedEventArgs2 e);

		private enum UsageCounterState
		{
		}

		private delegate void ProtectedPayload();

		/// <summary>
		/// Nested static holder for the key-to-number map that licence parsing uses.
		/// </summary>
		private static class ParseCache
		{
			/// <summary>
			/// The licence's keys, from the string store, to their numbers in LoadLicense: built once.
			/// </summary>
			internal static global::System.Collections.Generic.Dictionary<string, int> FieldIndex;
		}

		/// <summary>
		/// The fields of a licence file, which is also the License that GetLicense grants.
		/// </summary>
		private partial class LicenseData : global::System.ComponentModel.License
		{
			internal bool AllowOffline;
			internal bool AllowSave;
			internal bool AllowExport;
			internal bool AllowImport;
			internal bool AllowEdit;
			internal bool RequireActivation;
			internal bool IsMachineBound;
			internal bool AutoRenew;
			internal bool AllowClockRollback;
			internal bool EnableSync;
			internal string ContactEmail;
			internal bool IsSilent;
			internal bool AllowTrial;
			internal bool AllowOffline2;
			internal bool AllowRemote;
			internal string ProductName;
			internal string LicenseType;
			internal int GraceDays;
			internal int MaxSessions;
			internal bool AllowBackup;
			internal bool AllowUpdates;
			internal int LYpli2mjX;
			internal bool IsActivated;
			/// <summary>
			/// DateTime.MinValue here means the licence never expires, and GetLicense then
			/// schedules no check.
			/// </summary>
			internal global::System.DateTime ExpiryDate;
			internal bool IsHardwareLocked;
			internal int CacheSize;
			internal bool IsConcurrent;
			internal int LeaseMinutes;
			internal bool IsReadOnly;
			internal int MCYNS6Nrg;
			internal bool DebugMode;
			internal int RetryCount;
			internal bool AllowPreview;
			internal bool AllowCopy;
			internal bool AllowCancel;
			internal bool AllowRestart;
			internal bool AllowPause;
			internal bool AllowResume;
			internal bool AllowDowngrade;
			internal bool AllowDelete;
			internal bool QfYBOMANU;
			internal bool AllowSync;
			internal bool AllowLogin;
			internal bool AllowGuest;
			internal bool AllowOverride;
			internal bool AllowShare;
			internal string ServerUrl;
			internal string FallbackUrl;
			internal string ActivationUrl2;
			internal string ActivationUrl;
			internal string EulaText;
			internal string CompanyName;
			internal string LicenseKeyHint;
			internal string ExpiryMessage;
			internal string ContactName;
			internal string ProxyHost;
			/// <summary>
			/// Both dictionaries are created in the constructor, so they are empty but never null
			/// on a new instance.
			/// </summary>
			internal global::System.Collections.Generic.Dictionary<string, string> ExtraProperties;
			internal global::System.Collections.Generic.Dictionary<string, string> Entries;

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseData()
			{
				// Runs before the dictionaries are created and before any parsing on this
				// instance.
				Bootstrap.Warmup.Prime();
				this.ExtraProperties = new global::System.Collections.Generic.Dictionary<string, string>();
				this.Entries = new global::System.Collections.Generic.Dictionary<string, string>();
			}

			public override string LicenseKey
			{
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					// LicenseKey is whatever LicenseKeyHint holds, so it stays null until that
					// field is set.
					return this.LicenseKeyHint;
				}
			}

			/// <summary>
			/// Disposing frees nothing and does not stop a scheduled expiry timer, which belongs to
			/// the ExpirationChecker and not to this licence.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void Dispose()
			{
			}
		}
	}
}
