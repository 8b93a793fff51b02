/*
 * Builds the quality control inspector view for an agency, saves an inspector and marks one
 * disposed. The save and disposal calls report their outcome as a bool.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.QualityControlInspector;

namespace COPOSWeb.Repository.Interface;

public interface IQualityControlInspectorService
{
    /// <summary>
    /// The isMasquerading flag is passed through so the view can depend on whether the logged-in
    /// user is masquerading.
    /// </summary>
    public QualityControlInspectorViewModel GetQualityControlInspectorViewModel(User loggedInUser, int agencyId, bool isMasquerading);
    public bool SaveQualityControlInspector(QualityControlInspectorDTO dto, User loggedInUser, int agencyId);
    public bool SetQualityControlInspectorDisposed(QualityControlInspectorDTO dto, User loggedInUser);
}
