/*
 * Holds active and disposed quality control inspector lists, plus a flag for showing the agency
 * column.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.QualityControlInspector
{
    public class QualityControlInspectorViewModel
    {
        public List<QualityControlInspectorDTO> QualityControlInspectors { get; set; }
        public List<QualityControlInspectorDTO> DisposedQualityControlInspectors { get; set; }
        public bool ShowAgencyColumn { get; set; }
    }
}
