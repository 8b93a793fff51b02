/*
 * Lets a system administrator send one subject, body and set of attachments to many users, each
 * "to" user getting a separate message through IEmailService. The view model gives the page the
 * work types and recipient types. UploadAttachments stores files and returns names that come back
 * in AttachmentNames. SendBlastEmail turns those names into paths, picks recipients from the
 * database, sends, then deletes the uploaded folders. Every public method first rejects a caller
 * who is not a system administrator.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.BlastEmail;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace COPOSWeb.Repository.Service.BlastEmailService
{
    /// <summary>
    /// A system administrator's e-mail to every active user of the chosen recipient types and work
    /// types: each "to" user gets a mail of their own, copied to the "cc" users of their agency.
    /// Attachments are uploaded first into the BlastEmailAttachments folder under DirectoryRoot.
    /// </summary>
    public class BlastEmailService : IBlastEmailService
    {
        private readonly COPOSWebContext _context;
        private readonly IEmailService _emailService;
        private readonly IConfiguration _configuration;

        public BlastEmailService(COPOSWebContext context, IEmailService emailService, IConfiguration configuration)
        {
            _context = context;
            _emailService = emailService;
            _configuration = configuration;
        }

        /// <summary>
        /// These keys are the choices the page shows, and their ints come back in ToRecipientTypes
        /// and CcRecipientTypes.
        /// </summary>
        private static readonly Dictionary<BlastEmailRecipientTypeEnum, string> _RecipientTypeNames = new()
        {
            [BlastEmailRecipientTypeEnum.Director] = "Executive Directors",
            [BlastEmailRecipientTypeEnum.LocalAdmin] = "Local Administrators",
            [BlastEmailRecipientTypeEnum.User] = "Users",
            [BlastEmailRecipientTypeEnum.SystemAdmin] = "System Administrators",
            [BlastEmailRecipientTypeEnum.ProgramSpecialist] = "Program Specialists",
            [BlastEmailRecipientTypeEnum.PromotedAdmin] = "Promoted Administrators",
            [BlastEmailRecipientTypeEnum.WapMonitor] = "WAP Monitors",
            [BlastEmailRecipientTypeEnum.WapAdmin] = "WAP Administrators",
            [BlastEmailRecipientTypeEnum.Supervisor] = "Supervisors",
        };

        /// <summary>
        /// The WAP and supervisor flags count only when exactly true, so null means no. An int cast
        /// to a value outside the switch matches no user.
        /// </summary>
        private static bool _IsRecipientType(User user, BlastEmailRecipientTypeEnum type) => type switch
        {
            BlastEmailRecipientTypeEnum.Director => user.IsUserType(UserTypeEnum.ExecutiveDirector),
            BlastEmailRecipientTypeEnum.LocalAdmin => user.IsUserType(UserTypeEnum.LocalAdministrator),
            BlastEmailRecipientTypeEnum.User => user.IsUserType(UserTypeEnum.User),
            BlastEmailRecipientTypeEnum.SystemAdmin => user.IsUserType(UserTypeEnum.SystemAdministrator),
            BlastEmailRecipientTypeEnum.ProgramSpecialist => user.ProgramSpecialist,
            BlastEmailRecipientTypeEnum.PromotedAdmin => user.IsPromotedAdmin(),
            BlastEmailRecipientTypeEnum.WapMonitor => user.WeatherizationMonitor == true,
            BlastEmailRecipientTypeEnum.WapAdmin => user.WeatherizationAdmin == true,
            BlastEmailRecipientTypeEnum.Supervisor => user.Supervisor == true,
            _ => false
        };

        private static void _CheckSystemAdministrator(User user)
        {
            // A missing user fails the same way as a user of another type.
            if (user == null || !user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        }

        /// <summary>
        /// Built on each call, under DirectoryRoot or the system temp folder when that setting is
        /// absent; an existing folder is reused.
        /// </summary>
        private string _GetAttachmentsDirectory() =>
            Directory.CreateDirectory(Path.Combine(_configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath(), "BlastEmailAttachments")).FullName;

        /// <summary>
        /// Each file is kept under its own name in a new folder; "folder/name" is what the blast
        /// e-mail names in AttachmentNames, and the mail shows the file's own name.
        /// </summary>
        public List<string> UploadAttachments(List<byte[]> fileBytesList, List<string> filenames, User user)
        {
            _CheckSystemAdministrator(user);
            // The two lists pair by index, so file i is saved under name i.
            if (fileBytesList.Count != filenames.Count) throw new Exception("Each file needs its name");
            var directory = _GetAttachmentsDirectory();
            var names = new List<string>();
            for (int i = 0; i < fileBytesList.Count; i++)
            {
                // A new folder per file keeps two uploads of the same name apart. GetFileName
                // drops any client path, so "docs/report.pdf" is saved as report.pdf.
                string folder = Guid.NewGuid().ToString("N");
                string name = Path.GetFileName(filenames[i]);
                File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(directory, folder)).FullName, name), fileBytesList[i]);
                // SendBlastEmail later reads back only this last folder and the file name.
                names.Add(folder + "/" + name);
            }
            return names;
        }

        /// <summary>
        /// A test e-mail goes to the test recipient only. Otherwise all users, or those of the "to"
        /// recipient types, within the chosen work types (any when none is chosen), receive it.
        /// The attachments are deleted once sent.
        /// </summary>
        public void SendBlastEmail(BlastEmailDTO blastEmail, User user)
        {
            _CheckSystemAdministrator(user);
            if (string.IsNullOrWhiteSpace(blastEmail.Subject) || string.IsNullOrWhiteSpace(blastEmail.Body))
                throw new Exception("A subject and a body are required");
            // Null lists count as empty. The ints are cast without a range check.
            var toTypes = (blastEmail.ToRecipientTypes ?? new List<int>()).Select(t => (BlastEmailRecipientTypeEnum)t).ToList();
            var ccTypes = (blastEmail.CcRecipientTypes ?? new List<int>()).Select(t => (BlastEmailRecipientTypeEnum)t).ToList();
            // A real send needs AllUsers or at least one "to" type; cc types alone are rejected.
            if (!blastEmail.IsTestEmail && !blastEmail.AllUsers && toTypes.Count == 0)
                throw new Exception("Choose the recipients");
            if (blastEmail.IsTestEmail && string.IsNullOrWhiteSpace(blastEmail.TestEmailRecipient))
                throw new Exception("A test e-mail needs its recipient");

            var directory = _GetAttachmentsDirectory();
            // Only the last folder and the file name are kept. "abc/report.pdf" becomes the
            // attachments directory, then abc, then report.pdf.
            var attachmentPaths = (blastEmail.AttachmentNames ?? new List<string>()).Select(n => Path.Combine(directory, Path.GetFileName(Path.GetDirectoryName(n)), Path.GetFileName(n))).ToList();
            var emailParams = new List<EmailParams>();
            if (blastEmail.IsTestEmail)
            {
                // A test mail has no cc and reads no users.
                emailParams.Add(new EmailParams { Recipients = new List<string> { blastEmail.TestEmailRecipient } });
            }
            else
            {
                var workTypes = blastEmail.WorkTypes ?? new List<int>();
                // Active, undisposed users with an e-mail are filtered in the database. The work
                // type test runs in memory on the included rows, and one matching work type is
                // enough.
                var users = _context.Users.Include(u => u.UserWorkTypes).Where(u => u.Active == true && u.Disposed != true && u.Email != null && u.Email != "").ToList()
                    .Where(u => workTypes.Count == 0 || u.UserWorkTypes.Any(w => workTypes.Contains(w.WorkTypeId))).ToList();
                // AllUsers ignores the "to" types. A user matching several types is still listed
                // once.
                var toUsers = users.Where(u => blastEmail.AllUsers || toTypes.Any(t => _IsRecipientType(u, t))).ToList();
                // Cc users come from the same work-type-filtered set, so users outside the chosen
                // work types are never copied.
                var ccUsers = users.Where(u => ccTypes.Any(t => _IsRecipientType(u, t))).ToList();
                // Each cc list holds the "to" user's agency peers without the user. If A and B are
                // both "to" users, B is also a cc type, and C is cc only, all in one agency, A's
                // mail copies B and C, and B's copies C.
                foreach (var toUser in toUsers.OrderBy(u => u.AgencyId).ThenBy(u => u.Lname))
                    emailParams.Add(new EmailParams
                    {
                        Recipients = new List<string> { toUser.Email },
                        Cc = ccUsers.Where(u => u.AgencyId == toUser.AgencyId && u.UserId != toUser.UserId).Select(u => u.Email).ToList(),
                    });
            }
            // Sends run one after another. If one throws, later users get nothing and the
            // attachments are not deleted.
            foreach (var email in emailParams)
            {
                email.Subject = blastEmail.Subject;
                email.Body = blastEmail.Body;
                email.AttachmentPaths = attachmentPaths;
                _emailService.SendEmail(email);
            }
            // The whole folder of each existing file is removed, and only after every send.
            foreach (var path in attachmentPaths.Where(File.Exists))
                Directory.Delete(Path.GetDirectoryName(path), true);
        }

        public BlastEmailViewModel GetBlastEmailViewModel(User user)
        {
            _CheckSystemAdministrator(user);
            // Every recipient type other than the WAP and program specialist types offers all work
            // types in id order.
            var workTypeIds = _context.WorkTypes.OrderBy(w => w.Id).Select(w => w.Id).ToList();
            return new BlastEmailViewModel
            {
                WorkTypes = _context.WorkTypes.OrderBy(w => w.Id).Select(w => new WorkTypeDTO { WorkTypeId = w.Id, Name = w.Name, Enabled = true }).ToList(),
                RecipientTypes = _RecipientTypeNames.Select(t => new BlastEmailRecipientTypeViewModel
                {
                    RecipientTypeId = (int)t.Key,
                    Name = t.Value,
                    // WAP monitors and administrators are WAP roles; program specialists CSBG's.
                    WorkTypeIds = t.Key is BlastEmailRecipientTypeEnum.WapMonitor or BlastEmailRecipientTypeEnum.WapAdmin ? new List<int> { (int)WorkTypeEnum.WAP }
                        : t.Key == BlastEmailRecipientTypeEnum.ProgramSpecialist ? new List<int> { (int)WorkTypeEnum.CSBG } : workTypeIds,
                }).ToList(),
                LoggedInUserEmail = user.Email,
            };
        }
    }
}
