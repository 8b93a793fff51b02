/*
 * Sends email described by an EmailParams object, and builds a generic footer from a list of local
 * admin users.
 */
using COPOSWeb.Repository.Service.EmailService;
using System.Collections.Generic;
using System.Net.Mail;

namespace COPOSWeb.Repository.Interface
{
    public interface IEmailService
    {
        void SendEmail(EmailParams emailParams);
        string GetGenericEmailFooter(List<User> localAdminUsers);
    }
}
