/*
 * Describes one heading in a section: text, position in Horder, question and answer types, help
 * text, Required and Cfdaballoon flags, and heading type.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class HeadingDTO
    {
        public int HeadingId { get; set; }
        public int SectionId { get; set; }
        public string? Htext { get; set; }
        public int? Horder { get; set; }
        public int? QuestionTypeId { get; set; }
        public string? QuestionTypeText { get; set; }
        public int? AnswerTypeId { get; set; }
        public string? HelpText { get; set; }
        public bool Required { get; set; }
        public bool Cfdaballoon { get; set; }
        /// <summary>
        /// MaxLength is held as a string here, not a number.
        /// </summary>
        public string? MaxLength { get; set; }
        public int? HeadingTypeId { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<int> EnabledQuestionIds { get; set; }
    }
}
