/*
 * Bundles an agency name, its monitoring paragraphs, the letter record and a file name, everything
 * needed to render one monitoring letter.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.AgencyMonitoring
{
    public class AgencyMonitoringLetterViewModel
    {
        public string AgencyName { get; set; }

        public List<MonitoringParagraphDTO> MonitoringParagraphs { get; set; }

        public AgencyMonitoringLetterDTO MonitoringLetter { get; set; }

        public string Filename { get; set; }
    }
}
