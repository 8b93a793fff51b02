/*
 * Saves a section's discretionary monitoring: a list of per-request answers plus closing comments.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveAgencyQuestionnaireDiscretionaryMonitoringDTO
    {
        public int SectionId { get; set; }
        public List<SaveAgencyQuestionnaireDiscretionaryRequestDTO> DiscretionaryRequests { get; set; }
        public string ClosingComments { get; set; }
    }
}
