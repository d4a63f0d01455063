using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Licensing
{
    internal partial class LicenseGuard : LicenseProvider
    {
        private partial class LicenseData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool VerifySignature(byte[] licenseBytes)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(licenseBytes);
                    BinaryReader reader = new BinaryReader(stream);
                    stream.Position = 0L;
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] content = reader.ReadBytes((int)(stream.Length - 4L - (long)signature.Length));
                    reader.Close();

                    if (LicenseGuard.VerifyData(LicenseGuard.DecodeKey(ProcessMemory.ProcessMemoryAccess.DecryptConfigString(6426)), content, signature))
                    {
                        return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool LoadLicense(byte[] licenseBytes)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(licenseBytes);
                    BinaryReader reader = new BinaryReader(stream);
                    stream.Position = 0L;
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] content = reader.ReadBytes((int)(stream.Length - 4L - (long)signature.Length));
                    reader.Close();

                    string text = Encoding.Unicode.GetString(content, 0, content.Length);
                    Entries.Clear();
                    ExtraProperties.Clear();
                    string[] parts = text.Split(new char[] { '|' });
                    for (int i = 0; i < parts.Length / 2; i++)
                    {
                        string key = parts[i * 2];
                        if (key == null)
                        {
                            continue;
                        }
                        if (ParseCache.FieldIndex == null)
                        {
                            int[] keyIds = new int[]
                            {
                                7260, 7304, 7338, 7360, 7382, 7410, 7420, 7430, 7442, 7450,
                                7474, 7500, 7510, 7532, 7560, 7580, 7610, 7634, 7678, 7710,
                                7748, 7780, 7824, 7856, 7900, 7924, 7960, 7978, 8008, 8032,
                                8068, 8090, 8124, 8140, 8188, 8242, 8268, 8302, 8350, 8376,
                                8402, 8440, 8486, 8522, 8552, 8576, 8608, 8646, 8684, 8734,
                                8792, 8840, 8882, 8918, 8962, 9006, 9032
                            };
                            Dictionary<string, int> fieldIndex = new Dictionary<string, int>(keyIds.Length);
                            for (int k = 0; k < keyIds.Length; k++)
                            {
                                fieldIndex.Add(ProcessMemory.ProcessMemoryAccess.DecryptConfigString(keyIds[k]), k);
                            }
                            ParseCache.FieldIndex = fieldIndex;
                        }
                        int field;
                        if (!ParseCache.FieldIndex.TryGetValue(key, out field))
                        {
                            continue;
                        }
                        string value = parts[i * 2 + 1];
                        switch (field)
                        {
                            case 0:
                                AllowOffline = ParseBool(value);
                                continue;
                            case 1:
                                AllowSave = ParseBool(value);
                                continue;
                            case 2:
                                AllowExport = ParseBool(value);
                                continue;
                            case 3:
                                AllowImport = ParseBool(value);
                                continue;
                            case 4:
                                AllowEdit = ParseBool(value);
                                continue;
                            case 5:
                                RequireActivation = ParseBool(value);
                                continue;
                            case 6:
                                IsMachineBound = ParseBool(value);
                                continue;
                            case 7:
                                AutoRenew = ParseBool(value);
                                continue;
                            case 8:
                                AllowClockRollback = ParseBool(value);
                                continue;
                            case 9:
                                EnableSync = ParseBool(value);
                                continue;
                            case 10:
                                ContactEmail = DecodeText(value);
                                continue;
                            case 11:
                                IsSilent = ParseBool(value);
                                continue;
                            case 12:
                                AllowTrial = ParseBool(value);
                                continue;
                            case 13:
                                AllowOffline2 = ParseBool(value);
                                continue;
                            case 14:
                                AllowRemote = ParseBool(value);
                                continue;
                            case 15:
                                ProductName = DecodeText(value);
                                continue;
                            case 16:
                                LicenseType = DecodeText(value);
                                continue;
                            case 17:
                                GraceDays = ParseInt(value);
                                continue;
                            case 18:
                                MaxSessions = ParseInt(value);
                                continue;
                            case 19:
                                AllowBackup = ParseBool(value);
                                continue;
                            case 20:
                                AllowUpdates = ParseBool(value);
                                continue;
                            case 21:
                                LYpli2mjX = ParseInt(value);
                                continue;
                            case 22:
                                IsActivated = ParseBool(value);
                                continue;
                            case 23:
                                ExpiryDate = ParseDate(value);
                                continue;
                            case 24:
                                IsHardwareLocked = ParseBool(value);
                                continue;
                            case 25:
                                CacheSize = ParseInt(value);
                                continue;
                            case 26:
                                IsConcurrent = ParseBool(value);
                                continue;
                            case 27:
                                LeaseMinutes = ParseInt(value);
                                continue;
                            case 28:
                                IsReadOnly = ParseBool(value);
                                continue;
                            case 29:
                                MCYNS6Nrg = ParseInt(value);
                                continue;
                            case 30:
                                DebugMode = ParseBool(value);
                                continue;
                            case 31:
                                RetryCount = ParseInt(value);
                                continue;
                            case 32:
                                AllowPreview = ParseBool(value);
                                continue;
                            case 33:
                                AllowCopy = ParseBool(value);
                                continue;
                            case 34:
                                AllowCancel = ParseBool(value);
                                continue;
                            case 35:
                                AllowRestart = ParseBool(value);
                                continue;
                            case 36:
                                AllowPause = ParseBool(value);
                                continue;
                            case 37:
                                AllowResume = ParseBool(value);
                                continue;
                            case 38:
                                AllowDowngrade = ParseBool(value);
                                continue;
                            case 39:
                                AllowDelete = ParseBool(value);
                                continue;
                            case 40:
                                QfYBOMANU = ParseBool(value);
                                continue;
                            case 41:
                                AllowSync = ParseBool(value);
                                continue;
                            case 42:
                                AllowLogin = ParseBool(value);
                                continue;
                            case 43:
                                AllowGuest = ParseBool(value);
                                continue;
                            case 44:
                                AllowOverride = ParseBool(value);
                                continue;
                            case 45:
                                AllowShare = ParseBool(value);
                                continue;
                            case 46:
                                ServerUrl = DecodeText(value);
                                continue;
                            case 47:
                                FallbackUrl = DecodeText(value);
                                continue;
                            case 48:
                                ActivationUrl2 = DecodeText(value);
                                continue;
                            case 49:
                                ActivationUrl = DecodeText(value);
                                continue;
                            case 50:
                                EulaText = DecodeText(value);
                                continue;
                            case 51:
                                CompanyName = DecodeText(value);
                                continue;
                            case 52:
                                LicenseKeyHint = DecodeText(value);
                                continue;
                            case 53:
                                ExpiryMessage = DecodeText(value);
                                continue;
                            case 54:
                                ContactName = DecodeText(value);
                                continue;
                            case 55:
                                ProxyHost = DecodeText(value);
                                continue;
                            case 56:
                                string properties = DecodeText(value);
                                string[] pairs = properties.Split(new char[] { '|' });
                                for (int j = 0; j < pairs.Length / 2; j++)
                                {
                                    ExtraProperties.Add(pairs[j * 2], pairs[j * 2 + 1]);
                                }
                                continue;
                            default:
                                continue;
                        }
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool ParseBool(string value)
            {
                if (value == ProcessMemory.ProcessMemoryAccess.DecryptConfigString(9062))
                {
                    return true;
                }
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int ParseInt(string value)
            {
                return Convert.ToInt32(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string DecodeText(string value)
            {
                if (value.Length != 0)
                {
                    byte[] bytes = Convert.FromBase64String(value);
                    return Encoding.Unicode.GetString(bytes, 0, bytes.Length).Trim();
                }
                return "";
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DateTime ParseDate(string value)
            {
                string year = value.Substring(0, 4);
                string month = value.Substring(4, 2);
                string day = value.Substring(6, 2);
                return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
            }
        }

        [WebServiceBinding(Name = "ActivationServiceSoap", Namespace = "http://tempuri.org/")]
        [GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        internal class ActivationClient : SoapHttpClientProtocol
        {
            private SendOrPostCallback activateCallback;
            private ActivateCompletedHandler activateCompletedHandler;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ActivationClient(string url)
            {
                Bootstrap.Warmup.Prime();
                this.Url = url;
            }

            public event ActivateCompletedHandler ActivateCompleted { [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)] add { activateCompletedHandler += value; } [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)] remove { activateCompletedHandler -= value; } }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SoapDocumentMethodAttribute("http://tempuri.org/Activate", Use = System.Web.Services.Description.SoapBindingUse.Literal, RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", ParameterStyle = SoapParameterStyle.Wrapped)]
            [return: XmlElementAttribute(DataType = "base64Binary")]
            public byte[] Activate([XmlElementAttribute(DataType = "base64Binary")] byte[] license)
            {
                object[] results = this.Invoke(ProcessMemory.ProcessMemoryAccess.DecryptConfigString(9068), new object[] { license });
                return (byte[])(results[0]);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IAsyncResult BeginActivate(byte[] license, AsyncCallback callback, object asyncState)
            {
                return this.BeginInvoke(ProcessMemory.ProcessMemoryAccess.DecryptConfigString(9088), new object[] { license }, callback, asyncState);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] EndActivate(IAsyncResult asyncResult)
            {
                object[] results = this.EndInvoke(asyncResult);
                return (byte[])(results[0]);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ActivateAsync(byte[] license)
            {
                this.ActivateAsyncWithState(license, null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ActivateAsyncWithState(byte[] license, object userState)
            {
                if ((this.activateCallback == null))
                {
                    this.activateCallback = new SendOrPostCallback(this.OnActivateCompleted);
                }
                this.InvokeAsync(ProcessMemory.ProcessMemoryAccess.DecryptConfigString(9108), new object[] { license }, this.activateCallback, userState);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void OnActivateCompleted(object arg)
            {
                if ((this.activateCompletedHandler != null))
                {
                    InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                    this.activateCompletedHandler(this, new ActivateCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CancelActivate(object userState)
            {
                this.CancelAsync(userState);
            }
        }

        [GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        internal class ActivateCompletedEventArgs2 : AsyncCompletedEventArgs
        {
            private object[] results;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal ActivateCompletedEventArgs2(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                Bootstrap.Warmup.Prime();
                this.results = results;
            }

            public byte[] Result
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return ((byte[])(this.results[0]));
                }
            }
        }

        private class ExpirationChecker
        {
            internal Timer CheckTimer;
            private LicenseData licenseData;
            private Assembly assembly;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ExpirationChecker(LicenseData licenseData, Assembly assembly)
            {
                Bootstrap.Warmup.Prime();
                this.assembly = assembly;
                this.licenseData = licenseData;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ValidateLicense(object state)
            {
                try
                {
                    this.CheckTimer.Dispose();
                }
                catch
                {
                }
                try
                {
                    LicenseHost.LicenseContext.GetInstance().RaiseEvent(LicenseEvents.LicenseEvent.EvaluationExpired);
                    if (LicenseHost.LicenseContext.GetInstance().GetLocation() == LicenseSource.LicenseLocation.HDD)
                    {
                        LicenseHost.LicenseContext.GetInstance().ResetDiskLicense(LicenseHost.LicenseContext.GetInstance().GetLicenseTarget());
                    }
                    if (LicenseHost.LicenseContext.GetInstance().GetLocation() == LicenseSource.LicenseLocation.ExternalAssembly)
                    {
                        LicenseHost.LicenseContext.GetInstance().ResetAssemblyLicense(LicenseHost.LicenseContext.GetInstance().GetLicenseTarget());
                    }
                    if (this.licenseData.AllowShare)
                    {
                        ReminderTimerCallback.ReminderTimer = new Timer(new TimerCallback(new ReminderTimerCallback().OnReminderTick), null, 90000, 30000);
                        if (this.licenseData.AllowPause)
                        {
                            try
                            {
                                LicenseGuard.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);
                            }
                            catch
                            {
                            }
                        }
                        string message = this.licenseData.ExpiryMessage;
                        LicenseGuard.ShowMessage(message);
                    }
                    if (this.licenseData.AllowPause)
                    {
                        try
                        {
                            LicenseGuard.TerminateProcess(LicenseGuard.GetCurrentProcessHandle(), 1);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private class ReminderTimerCallback
        {
            internal static Timer ReminderTimer;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReminderTimerCallback()
            {
                Bootstrap.Warmup.Prime();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void OnReminderTick(object state)
            {
                ReminderTimer.Dispose();
                try
                {
                    LicenseGuard.TerminateProcess(LicenseGuard.GetCurrentProcessHandle(), 1);
                }
                catch
                {
                }
            }
        }

        private partial class LicenseCheckState
        {
            internal Timer CheckTimer;
            internal int Attempts;
            internal int InvocationCount;
            internal UsageCounterState Status;
            private LicenseData licenseData;
            private ProtectedPayload callback;
            private Type ownerType;
            private byte[] primaryBlob;
            private byte[] responseBytes;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public LicenseCheckState(LicenseData licenseData, ProtectedPayload callback, Type ownerType, byte[] primaryBlob, byte[] responseBytes)
            {
                Bootstrap.Warmup.Prime();
                this.primaryBlob = new byte[0];
                this.responseBytes = new byte[0];
                this.licenseData = licenseData;
                this.callback = callback;
                this.ownerType = ownerType;
                this.primaryBlob = primaryBlob;
                this.responseBytes = responseBytes;
            }
        }

    }
}
