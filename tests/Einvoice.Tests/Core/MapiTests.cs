/*
 * Sends a message through Mapi and checks the result, which the EINVOICE_MAPI_OUTBOX environment
 * variable decides. With the variable unset, SendEmailPopup throws InvalidOperationException. With
 * it pointing at a folder, the message is written there as a single file holding the subject,
 * recipient, attachment and body. The variable is cleared in finally so later tests see it unset.
 */
using System;
using System.IO;
using Einvoice.Util;
using Xunit;

namespace Einvoice.Tests.Core
{
    /// <summary>Mapi against the mail client stand-in of stubs/mapi32.</summary>
    public class MapiTests
    {
        [Fact]
        public void MessageReachesTheMailClientOrSendingThrows()
        {
            using (var outbox = new TempFolder())
            {
                var mapi = new Mapi();
                mapi.AddRecipientTo("activation@example.com");
                // The attachment path contains a space and must appear verbatim in the message.
                mapi.AddAttachment("/tmp/signed invoice.pdf");
                try
                {
                    Environment.SetEnvironmentVariable("EINVOICE_MAPI_OUTBOX", null);
                    Assert.Throws<InvalidOperationException>(() => mapi.SendEmailPopup("Subject", "Body"));

                    Environment.SetEnvironmentVariable("EINVOICE_MAPI_OUTBOX", outbox.Path);
                    mapi.SendEmailPopup("Activation", "-----BEGIN REGISTRATION CODE-----");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("EINVOICE_MAPI_OUTBOX", null);
                }

                var message = File.ReadAllText(Assert.Single(Directory.GetFiles(outbox.Path)));
                Assert.Contains("Subject: Activation", message);
                // The recipient is written with the address as display name, followed by the
                // address prefixed with SMTP: in angle brackets.
                Assert.Contains("To: activation@example.com <SMTP:activation@example.com>", message);
                Assert.Contains("Attachment: /tmp/signed invoice.pdf", message);
                Assert.Contains("-----BEGIN REGISTRATION CODE-----", message);
            }
        }
    }
}
