/*
 * Exposes the agency questionnaire as JSON endpoints under api/AgencyQuestionnaire, and the
 * class-level CustomAuthenticationFilter covers every action. Nearly every action reads form or
 * query fields, gets the current user from the base controller, and passes both straight to
 * IAgencyQuestionnaireService, wrapping the result in Ok. The upload action is the exception. It
 * combines the questionnaire service with an IOsDocumentService injected per request: it stores
 * the files first, then links the stored ids to a question in a second call. Fuel price reporting
 * returns a spreadsheet or triggers an email, and a script endpoint seeds a report's questions
 * through a separate initialization service.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.OsDocument;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [ServiceFilter(typeof(CustomAuthenticationFilter))]
    public class AgencyQuestionnaireController : CoposBaseController
    {
        /// <summary>
        /// This one service holds all the questionnaire logic; the controller keeps no state of its
        /// own between requests.
        /// </summary>
        private readonly IAgencyQuestionnaireService _agencyQuestionnaireService;

        public AgencyQuestionnaireController(IAgencyQuestionnaireService agencyQuestionnaireService, COPOSWebContext context) : base(context)
        {
            _agencyQuestionnaireService = agencyQuestionnaireService;
        }

        /// <summary>
        /// agencyId is nullable, so a request with no agency chosen still binds; the null is passed
        /// on unchanged with the logged-in user.
        /// </summary>
        [HttpPost("GetAgencyQuestionnaireStatusViewModel")]
        public IActionResult GetAgencyQuestionnaireStatusViewModel([FromForm] int reportId, [FromForm] int? agencyId) =>
            Ok(_agencyQuestionnaireService.GetAgencyQuestionnaireStatusViewModel(reportId, agencyId, GetLoggedInUser()));

        /// <summary>
        /// Here workTypeId comes from the posted form, unlike the upload action, which reads the
        /// selected work type from the base controller.
        /// </summary>
        [HttpPost("SubmitAgencyQuestionnaire")]
        public IActionResult SubmitAgencyQuestionnaire([FromForm] int reportId, [FromForm] int workTypeId) =>
            Ok(_agencyQuestionnaireService.SubmitAgencyQuestionnaire(reportId, workTypeId, GetLoggedInUser()));

        /// <summary>
        /// The bare id is wrapped in an anonymous object, so the client receives JSON such as
        /// {"sectionId": 5} rather than a plain number.
        /// </summary>
        [HttpGet("GetFirstAgencyQuestionnaireSectionId")]
        public IActionResult GetFirstAgencyQuestionnaireSectionId([FromQuery] int reportId) =>
            Ok(new { sectionId = _agencyQuestionnaireService.GetFirstAgencyQuestionnaireSectionId(reportId) });

        /// <summary>
        /// The DTO is bound property by property from the posted form, so its property names must
        /// match the form keys the page sends.
        /// </summary>
        [HttpPost("GetAgencyQuestionnaireSectionViewModel")]
        public IActionResult GetAgencyQuestionnaireSectionViewModel([FromForm] GetAgencyQuestionnaireSectionViewModelDTO getAgencyQuestionnaireSectionViewModel) =>
            Ok(_agencyQuestionnaireService.GetAgencyQuestionnaireSectionViewModel(getAgencyQuestionnaireSectionViewModel, GetLoggedInUser()));

        [HttpPost("GetFullAgencyQuestionnaireViewModel")]
        public IActionResult GetFullAgencyQuestionnaireViewModel([FromForm] int reportId, [FromForm] int? agencyId) =>
            Ok(_agencyQuestionnaireService.GetFullAgencyQuestionnaireViewModel(reportId, agencyId, GetLoggedInUser()));

        /// <summary>
        /// Only the user's Guid is passed here. .Value relies on the authentication filter having
        /// established a login; a null Guid would throw InvalidOperationException before the
        /// service is called.
        /// </summary>
        [HttpPost("GetMoreInformationViewModel")]
        public IActionResult GetMoreInformationViewModel([FromForm] int questionId) =>
            Ok(_agencyQuestionnaireService.GetMoreInformationViewModel(questionId, GetLoggedInUserGuid().Value));

        /// <summary>
        /// The answer and discretionary saves take the work type from the form alongside their DTO,
        /// while the follow-up save takes only its DTO and the user.
        /// </summary>
        [HttpPost("SaveAgencyQuestionnaireAnswer")]
        public IActionResult SaveAgencyQuestionnaireAnswer([FromForm] SaveAgencyQuestionnaireAnswerDTO saveAgencyQuestionnaireAnswer, [FromForm] int workTypeId) =>
            Ok(_agencyQuestionnaireService.SaveAgencyQuestionnaireAnswer(saveAgencyQuestionnaireAnswer, workTypeId, GetLoggedInUser()));

        [HttpPost("SaveAgencyQuestionnaireFollowUpAnswer")]
        public IActionResult SaveAgencyQuestionnaireFollowUpAnswer([FromForm] SaveAgencyQuestionnaireFollowUpAnswerDTO saveAgencyQuestionnaireFollowUpAnswer) =>
            Ok(_agencyQuestionnaireService.SaveAgencyQuestionnaireFollowUpAnswer(saveAgencyQuestionnaireFollowUpAnswer, GetLoggedInUser()));

        [HttpPost("SaveAgencyQuestionnaireDiscretionaryAnswers")]
        public IActionResult SaveAgencyQuestionnaireDiscretionaryAnswers([FromForm] SaveAgencyQuestionnaireDiscretionaryMonitoringDTO saveAgencyQuestionnaireDiscretionaryMonitoring, [FromForm] int workTypeId) =>
            Ok(_agencyQuestionnaireService.SaveAgencyQuestionnaireDiscretionaryAnswers(saveAgencyQuestionnaireDiscretionaryMonitoring, workTypeId, GetLoggedInUser()));

        [HttpPost("SaveFuelPrice")]
        public IActionResult SaveFuelPrice([FromForm] SaveFuelPriceDTO saveFuelPrice, [FromForm] int reportId) =>
            Ok(_agencyQuestionnaireService.SaveFuelPrice(saveFuelPrice, reportId, GetLoggedInUser()));

        [HttpPost("SaveAgencyQuestionnaireSection")]
        public IActionResult SaveAgencyQuestionnaireSection([FromForm] int sectionId) =>
            Ok(_agencyQuestionnaireService.SaveAgencyQuestionnaireSection(sectionId, GetLoggedInUser()));

        /// <summary>
        /// Stores each file among the agency's documents and attaches those stored to the question;
        /// the section comes back with each file's upload response.
        /// </summary>
        [HttpPost("UploadDocumentsToQuestion")]
        public async Task<IActionResult> UploadDocumentsToQuestion([FromForm] int questionId, [FromForm] List<IFormFile> files, [FromServices] IOsDocumentService osDocumentService)
        {
            // Uploads are filed under the work type the user has selected; with none selected the
            // request ends with 400 before any file is read.
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();
            // The user is fetched once and reused for the first attach call, every upload and the
            // final attach.
            var user = GetLoggedInUser();
            // Attaching nothing first refuses a question the user may not change before anything is stored.
            _agencyQuestionnaireService.AddDocumentsToQuestion(questionId, new List<int>(), user);
            var responses = new List<DocumentUploadResponseViewModel>();
            foreach (var file in files)
            {
                // Each file is buffered whole in memory because UploadOsDocument takes a byte
                // array; the using declaration disposes the stream at the end of each loop pass.
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                // Files are stored as PendingAssignment, with null or zero for document type, new
                // name, standard, plan report, request and work plan report. They are uploaded one
                // at a time, each awaited before the next file is read.
                responses.Add(await osDocumentService.UploadOsDocument(false, null, (int)OsDocumentStatus.PendingAssignment, file.FileName, null, 0, 0, 0, null, workTypeId.Value, stream.ToArray(), user));
            }
            // Only responses with Success set and a DocumentId are attached. For example, three
            // files with one failed upload attach two ids, while all three responses are still
            // returned.
            var model = _agencyQuestionnaireService.AddDocumentsToQuestion(questionId, responses.Where(r => r.Success && r.DocumentId != null).Select(r => r.DocumentId.Value).ToList(), user);
            // The full response list, failures included, is carried on the returned section model
            // so the page can report on each file.
            model.DocumentUploadResponses = responses;
            return Ok(model);
        }

        [HttpPost("RemoveDocumentFromQuestion")]
        public IActionResult RemoveDocumentFromQuestion([FromForm] int questionId, [FromForm] int documentId) =>
            Ok(_agencyQuestionnaireService.RemoveDocumentFromQuestion(questionId, documentId, GetLoggedInUser()));

        [HttpPost("SaveMelbenexComments")]
        public IActionResult SaveMelbenexComments([FromForm] int sectionId, [FromForm] int? agencyId, [FromForm] string comments) =>
            Ok(_agencyQuestionnaireService.SaveMelbenexComments(sectionId, agencyId, comments, GetLoggedInUser()));

        [HttpPost("SendBackAgencyQuestionnaire")]
        public IActionResult SendBackAgencyQuestionnaire([FromForm] int reportId, [FromForm] int sectionId, [FromForm] int? agencyId, [FromForm] bool singleSection) =>
            Ok(_agencyQuestionnaireService.SendBackAgencyQuestionnaire(reportId, sectionId, agencyId, singleSection, GetLoggedInUser()));

        [HttpPost("AcceptAgencyQuestionnaire")]
        public IActionResult AcceptAgencyQuestionnaire([FromForm] int reportId, [FromForm] int sectionId, [FromForm] int? agencyId) =>
            Ok(_agencyQuestionnaireService.AcceptAgencyQuestionnaire(reportId, sectionId, agencyId, GetLoggedInUser()));

        [HttpPost("GetReviewAgencyQuestionnairesViewModel")]
        public IActionResult GetReviewAgencyQuestionnairesViewModel([FromForm] int reportId) =>
            Ok(_agencyQuestionnaireService.GetReviewAgencyQuestionnairesViewModel(reportId, GetLoggedInUser()));

        /// <summary>
        /// This is a GET so a plain link can fetch it. The service's result is sent with the Office
        /// Open XML spreadsheet MIME type and the fixed download name FuelPricesReport.xlsx.
        /// </summary>
        [HttpGet("DownloadFuelPricesReport")]
        public IActionResult DownloadFuelPricesReport([FromQuery] int reportId) =>
            File(_agencyQuestionnaireService.DownloadFuelPricesReport(reportId, GetLoggedInUser()), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "FuelPricesReport.xlsx");

        [HttpPost("EmailFuelPricesReport")]
        public IActionResult EmailFuelPricesReport([FromForm] int reportId)
        {
            // An empty 200 is returned once the service call finishes; an exception from it is not
            // caught here.
            _agencyQuestionnaireService.EmailFuelPricesReport(reportId, GetLoggedInUser());
            return Ok();
        }

        /// <summary>
        /// A one-off script (Admin/Scripts): the report's questionnaire copied from the previous report's.
        /// </summary>
        [HttpPost("InsertAgencyQuestionnaireQuestions")]
        public IActionResult InsertAgencyQuestionnaireQuestions([FromForm] int reportId, [FromServices] IAgencyQuestionnaireInitializationService agencyQuestionnaireInitializationService) =>
            Ok(agencyQuestionnaireInitializationService.InsertAgencyQuestionnaireQuestions(reportId, GetLoggedInUserGuid().Value));
    }
}
