/*
 * Names one answer type in AnswerType1 and lists the headings using it; the constructor starts
 * Headings empty.
 */
using System.Collections.Generic;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AnswerType
    {
        public AnswerType()
        {
            Headings = new HashSet<Heading>();
        }

        public int AnswerTypeId { get; set; }
        public string AnswerType1 { get; set; }

        public virtual ICollection<Heading> Headings { get; set; }
    }
}
