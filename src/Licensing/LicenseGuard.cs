namespace Licensing
{
     internal partial class LicenseGuard : global::System.ComponentModel.LicenseProvider
     {
        /// <summary>
        /// Runs once, before any static member is first used, so checks always start from these
        /// defaults.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static LicenseGuard()
		{
			CachedTable = new global::System.Collections.SortedList();
			SecondTable = new global::System.Collections.SortedList();
			// Zero-length instead of null.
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
	}
}
