/*
 * Produces PDFs from generation parameters or a signed user agreement, and appends PDFs onto a
 * source PDF. Each member returns a string.
 */
using COPOSWeb.Repository.Service.PdfGeneratorService;

namespace COPOSWeb.Repository.Interface;

public interface IPdfGeneratorService
{
    public string GeneratePdf(PdfGenerationParameters pdf);
    public string GenerateAndEmailSignedUserAgreement(UserAgreementInfo agreement, User user);
    public string AppendPdfs(string sourceFilePath, List<string> filesToAppend, bool deleteAppendedFiles);
}
