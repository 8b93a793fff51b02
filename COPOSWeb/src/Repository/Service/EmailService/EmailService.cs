/*
 * Puts together an email body from a header, a greeting, the text and an optional signature, and
 * sends it with SmtpClient. The sender, signature, host, port and pickup folder come from the
 * "Email" configuration section. Attachments may be deleted once the message has been sent and
 * disposed. GetGenericEmailFooter builds a contact line naming local administrators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using COPOSWeb.Repository.Interface;
using Microsoft.Extensions.Configuration;

namespace COPOSWeb.Repository.Service.EmailService
{
    /// <summary>
    /// Sends mail with SmtpClient from the Email settings: to the SMTP host, or, when
    /// PickupDirectory is set, as .eml files in that folder.
    /// </summary>
    public class EmailService : IEmailService
    {
        private readonly IConfiguration _configuration;

        public EmailService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void SendEmail(EmailParams emailParams)
        {
            var settings = _configuration.GetSection("Email");
            // One separator is used both inside the parts and between them. For plain text with
            // header "H" and ToName "Ann", the body starts "H", a blank line, then "Ann,", a blank
            // line, then the body text.
            string lineBreak = emailParams.IsFormatted ? "<br />" : Environment.NewLine;

            var body = new List<string>();
            if (!string.IsNullOrWhiteSpace(emailParams.Header))
                body.Add(emailParams.IsFormatted ? "<h3>" + emailParams.Header + "</h3>" : emailParams.Header + lineBreak);
            if (!string.IsNullOrWhiteSpace(emailParams.ToName))
                body.Add(emailParams.ToName + "," + lineBreak);
            body.Add(emailParams.Body);
            if (emailParams.Signature)
                body.Add(lineBreak + settings["Signature"]);

            // MailAddress throws when the From setting is missing or malformed, before anything is
            // sent.
            using (var message = new MailMessage { From = new MailAddress(settings["From"]), Subject = emailParams.Subject, Body = string.Join(lineBreak, body), IsBodyHtml = emailParams.IsFormatted })
            {
                _AddAddresses(message.To, emailParams.Recipients);
                _AddAddresses(message.CC, emailParams.Cc);
                _AddAddresses(message.Bcc, emailParams.Bcc);
                foreach (var path in emailParams.AttachmentPaths ?? new List<string>())
                    message.Attachments.Add(new Attachment(path));

                using var client = new SmtpClient();
                // Directory.CreateDirectory creates the folder if it is missing. FullName turns a
                // relative setting into the absolute path that pickup delivery requires.
                string pickupDirectory = settings["PickupDirectory"];
                if (!string.IsNullOrWhiteSpace(pickupDirectory))
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = Directory.CreateDirectory(pickupDirectory).FullName;
                }
                else
                {
                    client.Host = settings["Host"];
                    // Port falls back to 25 when the setting is absent.
                    client.Port = settings.GetValue("Port", 25);
                }
                client.Send(message);
            }

            // The message is disposed first, so the attachment files are no longer open.
            if (emailParams.DeleteAttachmentsAfterSending)
                foreach (var path in emailParams.AttachmentPaths ?? new List<string>())
                    File.Delete(path);
        }

        public string GetGenericEmailFooter(List<User> localAdminUsers)
        {
            // With no local administrators the footer is an empty string.
            if (localAdminUsers == null || localAdminUsers.Count == 0)
                return "";
            // Each admin appears as "First Last (email)". Trim removes stray spaces when a first
            // or last name is empty.
            var admins = localAdminUsers.Select(u => (u.Fname + " " + u.Lname).Trim() + " (" + u.Email + ")");
            return "If you have any questions, please contact your local administrator: " + string.Join(", ", admins) + ".";
        }

        private static void _AddAddresses(MailAddressCollection collection, List<string> addresses)
        {
            // A null list adds nothing, and blank entries are skipped.
            foreach (var address in (addresses ?? new List<string>()).Where(a => !string.IsNullOrWhiteSpace(a)))
                collection.Add(address);
        }
    }
}
