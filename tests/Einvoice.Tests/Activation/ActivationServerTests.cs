/*
 * Runs both generated clients of the activation web service against a server listening at
 * localhost:8731 and checks the answers it gives. The two clients are the ASMX proxy from
 * SelnoRia.Activation.WebActivation and the WCF ActivationSoapClient. Each test builds a fresh
 * registration code through Codes, so every call sends the same user, product key and hashed PC.
 * The server refuses that code with InvalidProductKey and answers CannotParseRegistrationCode for
 * input it cannot read. The proxy test also covers the event-based asynchronous call.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Web.Services.Protocols;
using Einvoice.WebActivationService;
using SelnoRia.Activation;
using SelnoRia.Activation.WebActivation;
using Xunit;

namespace Einvoice.Tests.Activation
{
    /// <summary>Both clients of the activation service against the stand-in server that tests/run.sh starts.</summary>
    public class ActivationServerTests
    {
        /// <summary>
        /// PC-type code for product "Einvoice": the fixed user and key from Codes plus a PcData of
        /// five hashed components.
        /// </summary>
        private static RegistrationCode RegCode()
        {
            return new RegistrationCode(new ProductParameters("Einvoice"), Codes.User(), Codes.HashedPc());
        }

        [Fact]
        public void ActivationManagerSendsTheCodeToTheDefaultServer()
        {
            // The default Url is asserted first because ActivationManager is given no address; the
            // test passes as long as Activate does not throw.
            Assert.Equal("http://localhost:8731/Activation.asmx", new SelnoRia.Activation.WebActivation.Activation().Url);

            new ActivationManager(RegCode()).Activate();
        }

        [Fact]
        public void AsmxProxyGetsTheServersAnswers()
        {
            var proxy = new SelnoRia.Activation.WebActivation.Activation();

            Assert.Equal(SelnoRia.Activation.WebActivation.EActivateRetVal.InvalidProductKey, proxy.Activate(RegCode().ToBase64XmlString()).ReturnValue);
            Assert.Equal(SelnoRia.Activation.WebActivation.EActivateRetVal.CannotParseRegistrationCode, proxy.Activate("garbage").ReturnValue);
            Assert.False(proxy.VerifyProductKey(Codes.Key));
            // The server answers GenerateProductKey with a SOAP fault, which the ASMX proxy raises
            // as SoapException.
            Assert.Throws<SoapException>(() => proxy.GenerateProductKey(1, SelnoRia.Activation.WebActivation.ActivationType.PC));

            // The handler stores the event args and signals; Wait with a 10-second timeout returns
            // false if ActivateCompleted never fires, failing the test instead of hanging it.
            ActivateCompletedEventArgs completed = null;
            var done = new ManualResetEventSlim();
            proxy.ActivateCompleted += (sender, e) => { completed = e; done.Set(); };
            proxy.ActivateAsync(RegCode().ToBase64XmlString());
            Assert.True(done.Wait(10000));
            Assert.Equal(SelnoRia.Activation.WebActivation.EActivateRetVal.InvalidProductKey, completed.Result.ReturnValue);
        }

        [Fact]
        public void WcfClientGetsTheServersAnswers()
        {
            // The binding and endpoint are passed explicitly, so the client needs no configuration
            // file and targets the same address the proxy uses.
            using (var client = new ActivationSoapClient(new BasicHttpBinding(), new EndpointAddress("http://localhost:8731/Activation.asmx")))
            {
                var refused = client.Activate(RegCode().ToBase64XmlString());
                Assert.Equal(Einvoice.WebActivationService.EActivateRetVal.InvalidProductKey, refused.ReturnValue);
                // A refused activation carries no activation code.
                Assert.Null(refused.ActivationCode);
                // Valid Base64 of XML that is not a registrationCode document is refused the same
                // way as the non-Base64 text sent through the proxy.
                Assert.Equal(Einvoice.WebActivationService.EActivateRetVal.CannotParseRegistrationCode, client.Activate(Codes.Base64("<other/>")).ReturnValue);
                Assert.False(client.VerifyProductKey(Codes.Key));
            }
        }
    }
}
