namespace Activation.ActivateLicense {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ActivateLicenseSoapClient : System.ServiceModel.ClientBase<ActivateLicenseSoap>, ActivateLicenseSoap {
        
        private BeginOperationDelegate onBeginActivateDelegate;
        
        private EndOperationDelegate onEndActivateDelegate;
        
        private System.Threading.SendOrPostCallback onActivateCompletedDelegate;

        public event System.EventHandler<ActivateCompletedEventArgs> ActivateCompleted;

        public ActivateLicenseSoapClient() {
        }

        public ActivateLicenseSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public ActivateLicenseSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ActivateLicenseSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ActivateLicenseSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ActivateResponse ActivateLicenseSoap.Activate(ActivateRequest request) {
            return base.Channel.Activate(request);
        }

        public byte[] Activate(byte[] license, string hardwareLock) {
            ActivateRequest inValue = new ActivateRequest();
            inValue.Body = new ActivateRequestBody();
            inValue.Body.license = license;
            inValue.Body.hardwareLock = hardwareLock;
            ActivateResponse retVal = ((ActivateLicenseSoap)(this)).Activate(inValue);
            return retVal.Body.ActivateResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ActivateLicenseSoap.BeginActivate(ActivateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginActivate(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginActivate(byte[] license, string hardwareLock, System.AsyncCallback callback, object asyncState) {
            ActivateRequest inValue = new ActivateRequest();
            inValue.Body = new ActivateRequestBody();
            inValue.Body.license = license;
            inValue.Body.hardwareLock = hardwareLock;
            return ((ActivateLicenseSoap)(this)).BeginActivate(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ActivateResponse ActivateLicenseSoap.EndActivate(System.IAsyncResult result) {
            return base.Channel.EndActivate(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public byte[] EndActivate(System.IAsyncResult result) {
            ActivateResponse retVal = ((ActivateLicenseSoap)(this)).EndActivate(result);
            return retVal.Body.ActivateResult;
        }
        
        private System.IAsyncResult OnBeginActivate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] license = ((byte[])(inValues[0]));
            string hardwareLock = ((string)(inValues[1]));
            return this.BeginActivate(license, hardwareLock, callback, asyncState);
        }
        
        private object[] OnEndActivate(System.IAsyncResult result) {
            byte[] retVal = this.EndActivate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnActivateCompleted(object state) {
            if ((this.ActivateCompleted != null)) {
                System.ServiceModel.ClientBase<ActivateLicenseSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ActivateLicenseSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ActivateCompleted(this, new ActivateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ActivateAsync(byte[] license, string hardwareLock) {
            this.ActivateAsync(license, hardwareLock, null);
        }

        public void ActivateAsync(byte[] license, string hardwareLock, object userState) {
            if ((this.onBeginActivateDelegate == null)) {
                this.onBeginActivateDelegate = new BeginOperationDelegate(this.OnBeginActivate);
            }
            if ((this.onEndActivateDelegate == null)) {
                this.onEndActivateDelegate = new EndOperationDelegate(this.OnEndActivate);
            }
            if ((this.onActivateCompletedDelegate == null)) {
                this.onActivateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnActivateCompleted);
            }
            base.InvokeAsync(this.onBeginActivateDelegate, new object[] {
                        license,
                        hardwareLock}, this.onEndActivateDelegate, this.onActivateCompletedDelegate, userState);
        }
    }
}
