/*
 * Starts ActivationServer.exe from the test output folder for each test, on a loopback port that
 * is free when the test starts. It then checks that the WCF client reports the server's SOAP
 * fault, both from the blocking Activate and from ActivateAsync. The constructor waits for the
 * server's first output line before it builds the client. Tests then read the further line that
 * the server prints for each request, and Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Activation.ActivateLicense;
using Xunit;

namespace Licensing.Tests
{
    /// <summary>
    /// The WCF client against the stand-in activation server, started on a free loopback port.
    /// </summary>
    public class ActivationTests : IDisposable
    {
        private readonly Process server;
        private readonly ActivateLicenseSoapClient client;

        public ActivationTests()
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped at once
            // so that the server can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            string serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivationServer.exe");
            this.server = Process.Start(new ProcessStartInfo(serverPath, url) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reads the "Listening on" line, so that no request is sent before the server's
            // listener has started.
            this.server.StandardOutput.ReadLine();
            this.client = new ActivateLicenseSoapClient(new BasicHttpBinding(), new EndpointAddress(url));
        }

        public void Dispose()
        {
            // The server loops forever, so it only ends when it is killed.
            this.server.Kill();
            this.server.Dispose();
        }

        [Fact]
        public void ActivateThrowsTheServersRefusal()
        {
            // The server answers with status 500 and a SOAP fault, which the client throws as a
            // FaultException whose Message is the faultstring.
            FaultException refusal = Assert.Throws<FaultException>(() => this.client.Activate(new byte[] { 1, 2, 3 }, "LOCK-1"));
            Assert.Equal("The activation is refused.", refusal.Message);
            // The bytes 1, 2, 3 travel as base64: 0x010203 splits into the six-bit groups 0, 16,
            // 8, 3, which are the letters A, Q, I, D.
            Assert.Equal("Activate: license=AQID hardwareLock=LOCK-1", this.server.StandardOutput.ReadLine());
        }

        [Fact]
        public void ActivateAsyncRaisesActivateCompletedWithTheRefusal()
        {
            // The fault reaches the handler in Error rather than as a throw; reading Result would
            // rethrow it.
            ActivateCompletedEventArgs completed = null;
            ManualResetEvent done = new ManualResetEvent(false);
            this.client.ActivateCompleted += (sender, e) =>
            {
                completed = e;
                done.Set();
            };
            this.client.ActivateAsync(new byte[] { 1, 2, 3 }, "LOCK-1");

            // The 30-second bound makes a lost reply fail the test instead of hanging it.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.IsType<FaultException>(completed.Error);
        }
    }
}
