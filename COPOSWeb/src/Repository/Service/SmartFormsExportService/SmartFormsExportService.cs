/*
 * Builds a zip of filled XML forms, one entry per agency of a report, and manages the template
 * files those forms start from. Listing, downloading and uploading each first require a system
 * administrator. Each then resolves the templates folder from configuration. The download reads
 * the chosen template once and copies it for each agency. It writes leaf values from the report
 * content and the agency's export identifier, then saves each copy into the archive. The caller
 * gets the archive stream rewound to its start.
 */
using System.IO.Compression;
using System.Xml.Linq;
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.XmlExportService;
using COPOSWeb.Repository.ViewModel.SmartFormsExport;

namespace COPOSWeb.Repository.Service.SmartFormsExportService
{
    /// <summary>
    /// Templates are XML forms kept in the SmartFormsTemplates folder under DirectoryRoot. The
    /// export fills one copy of a template a reporting agency: an element without child elements
    /// named AgencyName, DUNS or UEI gets the agency's value; one named after a question's XML tag
    /// gets the agency's answer in the heading its "heading" attribute names, or else in the
    /// question's first heading.
    /// </summary>
    public class SmartFormsExportService : ISmartFormsExportService
    {
        private readonly COPOSWebContext _context;
        private readonly IXmlExportService _xmlExportService;
        private readonly IConfiguration _configuration;

        public SmartFormsExportService(COPOSWebContext context, IXmlExportService xmlExportService, IConfiguration configuration)
        {
            _context = context;
            _xmlExportService = xmlExportService;
            _configuration = configuration;
        }

        public SmartFormsExportViewModel GetSmartFormsViewModel(int reportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            string directory = _GetTemplatesDirectory();
            return new SmartFormsExportViewModel
            {
                AvailableTemplateFileNames = Directory.Exists(directory) ? Directory.GetFiles(directory).Select(Path.GetFileName).OrderBy(f => f).ToList() : new List<string>()
            };
        }

        public FileStream DownloadSmartFormsExportZipFile(int reportId, string templateFilename, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // Only the last path segment is kept, so the template is read from the templates
            // folder itself. The same bare name is reused at the end of every entry's file name.
            string templateName = Path.GetFileName(templateFilename);
            var template = XDocument.Load(Path.Combine(_GetTemplatesDirectory(), templateName));
            var content = new ReportExportContent(_context, reportId);
            // Questions without an XML tag can't match any element and are left out. When several
            // questions share a tag, only the first one read fills it.
            var questionsByTag = content.Questions.Where(q => !string.IsNullOrWhiteSpace(q.XmltagName)).GroupBy(q => q.XmltagName).ToDictionary(g => g.Key, g => g.First());

            var stream = XmlExportService.XmlExportService.CreateTemporaryFile();
            // leaveOpen is true, so disposing the archive writes the zip's central directory but
            // keeps the temporary file open to be rewound and returned.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (Agency agency in content.Agencies)
                {
                    // The XDocument copy constructor deep-copies the template, so one agency's
                    // values never carry into the next agency's form.
                    var form = new XDocument(template);
                    string identifierType = _xmlExportService.GetAgencyExportIdentifierType(content.Report).ToString();
                    string identifier = _xmlExportService.GetAgencyExportIdentifier(content.Report, agency);
                    // Only leaf elements are filled. The list is materialized before any value is
                    // set, so editing the tree doesn't disturb the enumeration. A leaf that
                    // matches none of the three cases keeps the template's text.
                    foreach (XElement field in form.Descendants().Where(e => !e.HasElements).ToList())
                    {
                        string name = field.Name.LocalName;
                        if (name == "AgencyName")
                            field.Value = agency.AgencyName ?? "";
                        else if (name == identifierType)
                            field.Value = identifier ?? "";
                        else if (questionsByTag.TryGetValue(name, out Question question))
                        {
                            // Without a heading attribute the first heading is used. An attribute
                            // naming a heading the question doesn't have leaves the element
                            // unchanged.
                            string headingText = (string)field.Attribute("heading");
                            var headings = content.GetHeadings(question);
                            var heading = headingText == null ? headings.FirstOrDefault() : headings.FirstOrDefault(h => h.Htext == headingText);
                            if (heading != null)
                                field.Value = content.GetAnswer(agency, question, heading);
                        }
                    }
                    // For example, identifier "AB/12" and template "form.xml" give
                    // "AB/12_form.xml". The next line drops the invalid slash, giving
                    // "AB12_form.xml". An agency without an identifier is named by its AgencyId
                    // instead.
                    string filename = $"{(string.IsNullOrWhiteSpace(identifier) ? agency.AgencyId.ToString() : identifier)}_{templateName}";
                    using var entryStream = zip.CreateEntry(string.Concat(filename.Split(Path.GetInvalidFileNameChars()))).Open();
                    form.Save(entryStream);
                }
            }
            // Rewound after the archive is complete so the caller reads the zip from its first
            // byte. The caller owns the stream and must dispose it.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// A template of the same name is replaced. False when the name holds no file name.
        /// </summary>
        public bool UploadSmartFormsTemplate(string filename, byte[] fileBytes, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            string templateName = Path.GetFileName(filename);
            if (string.IsNullOrWhiteSpace(templateName))
                return false;
            // CreateDirectory does nothing when the folder already exists. WriteAllBytes replaces
            // any file of the same name.
            Directory.CreateDirectory(_GetTemplatesDirectory());
            File.WriteAllBytes(Path.Combine(_GetTemplatesDirectory(), templateName), fileBytes);
            return true;
        }

        private string _GetTemplatesDirectory()
        {
            // Templates live in a fixed subfolder of DirectoryRoot. Path.Combine throws when that
            // setting is missing.
            return Path.Combine(_configuration.GetValue<string>("DirectoryRoot"), "SmartFormsTemplates");
        }

        /// <summary>
        /// Throws a plain Exception with "User Not Found" or "Invalid Permissions". Each public
        /// method calls it before reading or writing any file.
        /// </summary>
        private void _CheckSystemAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
        }
    }
}
