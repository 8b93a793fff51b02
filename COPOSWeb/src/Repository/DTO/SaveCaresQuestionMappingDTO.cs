/*
 * Saves a list of question maps for the report named by CaresReportId.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveCaresQuestionMappingDTO
    {
        public int CaresReportId { get; set; }
        public List<CaresQuestionMappingDTO> Maps { get; set; }
    }
}
