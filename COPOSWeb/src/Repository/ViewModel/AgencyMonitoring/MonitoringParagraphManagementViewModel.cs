/*
 * Carries the paragraph list for management plus InsertedParagraphId, which is 0 when never
 * assigned.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.AgencyMonitoring
{
    public class MonitoringParagraphManagementViewModel
    {
        public List<MonitoringParagraphDTO> MonitoringParagraphs { get; set; }
        public int InsertedParagraphId { get; set; }
    }
}
