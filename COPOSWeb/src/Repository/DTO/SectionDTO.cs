/*
 * Describes one section within a part: name, text, link name, type, order, help text and comments
 * XML tag, plus lists of questions and headings.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SectionDTO
    {
        public int SectionId { get; set; }
        public string Sname { get; set; }
        public string Stext { get; set; }
        public int PartId { get; set; }
        public string LinkName { get; set; }
        public int? SectionTypeId { get; set; }
        public int? Sorder { get; set; }
        public string HelpText { get; set; }
        public string CommentsXmltagName { get; set; }
        /// <summary>
        /// Both lists stay null unless a caller fills them.
        /// </summary>
        public List<QuestionDTO> Questions { get; set; }
        public List<HeadingDTO> Headings { get; set; }
    }
}
