/*
 * Pairs questions from two named reports with the mappings between them; the two report ids are
 * public fields rather than properties, so binding that fills only properties leaves them at 0.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.CaresQuestionMapping
{
    public class CaresQuestionMappingViewModel
    {
        public string AnnualReportName { get; set; }
        public string CaresReportName { get; set; }
        public List<QuestionDTO> AnnualReportQuestions { get; set; }
        public List<QuestionDTO> CaresQuestions { get; set; }
        public List<CaresQuestionMappingDTO> Maps { get; set; }

        public int AnnualReportId;
        public int CaresReportId;
    }
}
