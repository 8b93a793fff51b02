/*
 * Describes one question within a section: text, order, help text, short text, XML tag settings
 * and several flags.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class QuestionDTO
    {
        public int QuestionId { get; set; }
        public int SectionId { get; set; }
        public string Qtext { get; set; }
        public int? Qorder { get; set; }
        public string HelpText { get; set; }
        public bool OtherColumn { get; set; }
        public string ShortQuestionText { get; set; }
        public string XmltagName { get; set; }
        public bool SpecialXml { get; set; }
        public bool RequiresLivingWageDefinition { get; set; }
        /// <summary>
        /// Holds the ids of the headings enabled for this question. It stays null unless a caller
        /// fills it.
        /// </summary>
        public List<int> EnabledHeadingIds { get; set; }
    }
}
