/*
 * Builds the questions/comments form for a user's agency and program, records submitted feedback
 * and emails it, and lists past submissions filtered by date and program. GetFeedbackViewModel
 * reads the active subjects and the agency's program contact for the form. SendFeedBack saves a
 * QcLog first, then looks up the chosen subject, gets recipients from GetEmailList and copies from
 * GetEmailCC, and hands an EmailParams to the injected email service. All methods share the one
 * context, which Dispose releases, so the service cannot be used after disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.FeedBack;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.FeedBack
{
    public class FeedBackService : IFeedBack, IDisposable
    {

        private readonly COPOSWebContext _context;
        private readonly IEmailService _emailService;
        private readonly IUserManagementService _userService;

        public FeedBackService(COPOSWebContext context, IEmailService emailService, IUserManagementService userService)
        {
            _context = context;
            _emailService = emailService;
            _userService = userService;
        }

        /// <summary>
        /// Disposes the context passed to the constructor, so any other holder of that same context
        /// instance can no longer use it afterwards.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        public FeedBackViewModel GetFeedbackViewModel(User user, int workTypeId)
        {
            // Subjects with a null WorkTypeId are shared by every program and are returned
            // alongside the requested program's own active subjects, sorted by text; the query
            // runs when the foreach enumerates it.
            var results = _context.QcSubjects
                .Where(w=>w.WorkTypeId == workTypeId || w.WorkTypeId == null)
                .Where(w => w.Active==true)
                .OrderBy(o => o.Text);
            var qcsubjectDtos = new List<QCSubjectDTO>();
            foreach (QC_SUBJECT result in results)
            {
                var subject = new QCSubjectDTO() { Id = result.Id, Text = result.Text, Guidance = result.Guidance};
                qcsubjectDtos.Add(subject);
            }
            // Single throws if the user's AgencyId matches no agency or more than one.
            var agency = _context.Agencies.Single(a => a.AgencyId == user.AgencyId);
            // The specialist fields start as empty strings so the view shows blanks when no usable
            // specialist is found below.
            var feedback = new FeedBackViewModel() { UsrDTO = new UserDTO() { Fname = user.Fname, Lname = user.Lname, Phone = user.Phone, Email = user.Email, AgencyId = user.AgencyId}, subjects = qcsubjectDtos, AgencyName = agency.AgencyName, ProgramSpecialistName = "", ProgramSpecialistTitle = "", ProgramSpecialistPhone = "", ProgramSpecialistEmail = "", LocalAdmins = new List<string>() };
            User programSpecialist;
            // Only CSBG and WAP are supported; any other work type throws before the specialist
            // lookup.
            if (workTypeId == (int)WorkTypeEnum.CSBG)
            {
                feedback.ProgramSpecialistTitle = "Program Specialist";
                programSpecialist = _context.Users.SingleOrDefault(u => u.UserId == agency.SpecialistId);
            }
            else if (workTypeId == (int)WorkTypeEnum.WAP)
            {
                feedback.ProgramSpecialistTitle = "Weatherization Monitor";
                programSpecialist = _context.Users.SingleOrDefault(u => u.UserId == agency.WeatherizationMonitorId);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(workTypeId));
            }
            // Disposed is nullable and a null value counts as not disposed; a missing specialist
            // leaves the empty defaults in place.
            if (programSpecialist != null && !programSpecialist.Disposed.GetValueOrDefault())
            {
                feedback.ProgramSpecialistName = programSpecialist.GetFullName();
                feedback.ProgramSpecialistPhone = programSpecialist.GetFullPhoneNumber();
                feedback.ProgramSpecialistEmail = programSpecialist.Email ?? "";
            }
            // Local Admins
            feedback.LocalAdmins = _context.Users.Where(u => u.AgencyId == user.AgencyId).Where(u => u.Disposed != true).Where(u => u.UserTypeId == (int)UserTypeEnum.LocalAdministrator).ToList().Select(u => u.GetFullName()).ToList();
            
            return feedback;
        }

        /// <summary>
        /// Picks recipients from the subject's flags and the program. For example, a CSBG subject
        /// with ProgramSpecialist set, an active specialist and a disposed backup gives the
        /// specialist's address plus any opt-in addresses. If nothing is collected, every active,
        /// non-disposed system administrator is used regardless of program.
        /// </summary>
        private List<string> GetEmailList(QC_SUBJECT subject, int agencyId, int workTypeId)
        {
            var agency = _context.Agencies.Include(a=>a.Specialist).Include(a=>a.BackupSpecialist).Single(a => a.AgencyId == agencyId);
            // Loaded once and filtered in memory: system administrators who are active and not disposed.
            // The full list is reused below as the fallback recipient set.
            var allUsers = _context.Users.Include(u => u.UserWorkTypes).Where(u => u.UserTypeId == (int)UserTypeEnum.SystemAdministrator).Where(u => u.Disposed != true).Where(u=>u.Active==true).ToList();
            // Narrows the system administrators to those tied to the requested program; promoted
            // admins are a subset of that group.
            var allUsersOfProgram = allUsers.Where(u => u.HasWorkType(workTypeId)).ToList();
            var allPromotedAdmins = allUsersOfProgram.Where(u => u.HasPromotedRoles == true).ToList();

            List<string> emailList = new List<string>();
            if (workTypeId == (int)WorkTypeEnum.CSBG)
            {
                if (subject.ProgramSpecialist)
                {
                    // The specialist must be loaded, not disposed and marked active; a null Active
                    // counts as inactive, unlike a null Disposed.
                    if (agency.Specialist != null && !agency.Specialist.Disposed.GetValueOrDefault() && agency.Specialist.Active.GetValueOrDefault())
                    {
                        emailList.Add(agency.Specialist.Email);
                    }
                    if (agency.BackupSpecialist != null && !agency.BackupSpecialist.Disposed.GetValueOrDefault() && agency.BackupSpecialist.Active.GetValueOrDefault())
                    {
                        emailList.Add(agency.BackupSpecialist.Email);
                    }
                }
                if (subject.Supervisors.GetValueOrDefault())
                {
                    emailList.AddRange(allUsersOfProgram.Where(u => u.Supervisor.GetValueOrDefault()).Select(u => u.Email));
                }
            }
            else if (workTypeId == (int)WorkTypeEnum.WAP)
            {
                if (subject.WeatherizationAdmins.GetValueOrDefault())
                {
                    emailList.AddRange(allUsersOfProgram.Where(u => u.WeatherizationAdmin.GetValueOrDefault()).Select(u => u.Email));
                }
                if (subject.WeatherizationMonitors.GetValueOrDefault())
                {
                    // The assigned monitor is searched only among this program's active system
                    // administrators, so a monitor outside that set adds no address;
                    // SingleOrDefault throws if more than one user matches the id.
                    var assignedWeatherizationMonitor = allUsersOfProgram.SingleOrDefault(u => u.UserId == agency.WeatherizationMonitorId);
                    if (assignedWeatherizationMonitor != null)
                    {
                        emailList.Add(assignedWeatherizationMonitor.Email);
                    }
                }
            }
            // This flag and the next one can add the same promoted admin twice; the Distinct at
            // the end removes the repeat.
            if (subject.HasPromotedRoles)
            {
                foreach (var admin in allPromotedAdmins)
                {
                    emailList.Add(admin.Email);
                }
            }
            if (subject.HasPromotedRolesAndAdminEmails.GetValueOrDefault())
            {
                foreach (var admin in allPromotedAdmins.Where(u=>u.AdminEmail.GetValueOrDefault()))
                {
                    emailList.Add(admin.Email);
                }
            }
            if (subject.MelbenexAdmins)
            {
                var programAdmins = allUsersOfProgram.Where(u => u.AdminEmail.GetValueOrDefault()).ToList();
                
                foreach (var admin in programAdmins)
                {
                    emailList.Add(admin.Email);
                }
            }
            // Opt-in addresses are added for every subject, so the fallback below runs only when
            // this call also returns none.
            emailList.AddRange(_userService.GetEmailsForOptInPromotedAdmins(OptInEmailEnum.QuestionsComments));
            if (emailList.Count==0)
            {
                foreach (var admin in allUsers)
                {
                    emailList.Add(admin.Email);
                }
            }
            // Distinct uses default string equality, which is case-sensitive, so two addresses
            // differing only in letter case are both kept.
            var distinctEmailList = emailList.Distinct().ToList();
            return distinctEmailList;
        }

        private List<string> GetEmailCC(int agencyId, User loggedInUser)
        {
            var emailCc = new List<string>();

            // Copies come from the organizational recipients view for the agency, plus the
            // submitting user's own address.
            var permanentCcs = _context.VWOrganizationalEmailRecipients.Where(e => e.AgencyId == agencyId).Select(e => e.Email).ToList();
            emailCc.AddRange(permanentCcs);
            
            emailCc.Add(loggedInUser.Email);
            return emailCc.Distinct().ToList();
        }

        public bool SendFeedBack(FeedBackDTO feedBack, User user, int workTypeId)
        {
            // add record to DB;
            var qcLog = new QcLog() {SubjectId = feedBack.subjectId, Explanation = feedBack.explanation, CreatedById = user.UserId, CreatedOn = DateTime.Now, Resolved = false, WorkTypeId = workTypeId};
            // The log is saved before the subject lookup and before any email, so a record exists
            // even when the method later returns false.
            _context.QcLogs.Add(qcLog);
            _context.SaveChanges();


            var subject = _context.QcSubjects.SingleOrDefault(s => s.Id == feedBack.subjectId);

            if (subject != null)
            {
                var emails = GetEmailList(subject, user.AgencyId, workTypeId).Distinct().ToList();
                var emailCc = GetEmailCC(user.AgencyId, user).Distinct().ToList();
                // Anyone already in the To list is dropped from the copies, so for example a
                // submitter who is also a recipient gets a single message.
                emailCc = emailCc.Where(c => !emails.Contains(c)).ToList();

                // The agency is loaded only for its name in the message body.
                var agency = _context.Agencies.Single(a => a.AgencyId == user.AgencyId);

                // GetEmailList falls back to all active system administrators, so this list is
                // empty only when that fallback is empty too.
                if (emails.Count == 0)
                {
                    return false;
                }
                else
                {
                    // Every form value, the agency name and the subject text are HTML-encoded
                    // before being placed in the body, which is sent as HTML because IsFormatted
                    // is set below.
                    var body = "<b><u>COPOS Questions/Comments Form</b></u><br /><br /><i> First Name:</i> " + WebUtility.HtmlEncode(feedBack.fName) + " <br/><i>Last Name:</i> " + WebUtility.HtmlEncode(feedBack.LName) + "<br /><i>Email:</i> " + WebUtility.HtmlEncode(feedBack.email) + "<br /><i>Phone:</i> " + WebUtility.HtmlEncode(feedBack.phone) + "</i><br/><i> Organization:</i> " + WebUtility.HtmlEncode(agency.AgencyName) + " <br/><br/><b> Subject / Concern:</b> " + WebUtility.HtmlEncode(subject.Text) + " <br/><br/><i>Explanation:</i><br/>" + WebUtility.HtmlEncode(feedBack.explanation) + "<br />";

                    var emailParams = new EmailParams
                    {
                        Recipients = emails,
                        Subject = "COPOS Questions/Comments",
                        Body = body,
                        Cc = emailCc,
                        IsFormatted = true,
                        WorkTypeId = workTypeId
                    };
                    _emailService.SendEmail(emailParams);
                    // True means the message was passed to the email service once SendEmail
                    // returned.
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        public QuestionsCommentsLogViewModel GetQuestionsCommentsLogViewModel(GetQuestionsCommentsLogDTO getQuestionsCommentsLog, User user)
        {
            // A null StartDate or EndDate leaves that side open, and comparing only the Date parts
            // makes the end day inclusive, so a log created late on the EndDate day is still
            // listed. Only logs whose WorkTypeId is in WorkTypes are kept, so an empty list
            // returns nothing. ToList runs the query before the in-memory projection reads the
            // included Subject and CreatedBy.
            var questionsCommentsLogDtos = _context.QcLogs.Include(q => q.Subject).Include(q => q.CreatedBy)
                .Where(q => getQuestionsCommentsLog.StartDate == null || q.CreatedOn.Date >= getQuestionsCommentsLog.StartDate.Value.Date)
                .Where(q => getQuestionsCommentsLog.EndDate == null || q.CreatedOn.Date <= getQuestionsCommentsLog.EndDate.Value.Date)
                .Where(q => getQuestionsCommentsLog.WorkTypes.Contains(q.WorkTypeId)).OrderByDescending(q => q.CreatedOn).ToList()
                .Select(q => new QuestionsCommentsLogDTO()
                {
                    Id = q.Id,
                    WorkTypeId = q.WorkTypeId,
                    SubjectId = q.SubjectId,
                    Subject = q.Subject.Text,
                    Explanation = q.Explanation,
                    CreatedOn = q.CreatedOn,
                    CreatedBy = q.CreatedBy.UserName
                }).ToList();

            return new QuestionsCommentsLogViewModel() { QuestionsCommentsLogs = questionsCommentsLogDtos };
        }
    }
}
