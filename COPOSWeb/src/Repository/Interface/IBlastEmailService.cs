/*
 * A contract for blast email: uploading attachments, sending a message and building its view
 * model. UploadAttachments takes parallel lists of file bytes and file names and returns a list of
 * strings.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.BlastEmail;

namespace COPOSWeb.Repository.Interface
{
    public interface IBlastEmailService
    {
        List<string> UploadAttachments(List<byte[]> fileBytesList, List<string> filenames, User user);
        void SendBlastEmail(BlastEmailDTO blastEmail, User user);
        BlastEmailViewModel GetBlastEmailViewModel(User user);
    }
}
