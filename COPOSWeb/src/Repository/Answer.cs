/*
 * Stores one answer of an agency for a report, heading and question. It holds the value in
 * integer, decimal and text slots, and each slot has an override counterpart. AnswerId is a
 * separate numeric id.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class Answer
    {
        public int HeadingId { get; set; }
        public int QuestionId { get; set; }
        public int ReportId { get; set; }
        public int AgencyId { get; set; }
        public int? TypeInt { get; set; }
        public decimal? TypeDec { get; set; }
        public string TypeVarChar { get; set; }
        public int? OverrideTypeInt { get; set; }
        public decimal? OverrideTypeDec { get; set; }
        public string OverrideTypeVarChar { get; set; }
        public int AnswerId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual Heading Heading { get; set; }
        public virtual Question Question { get; set; }
        public virtual Report Report { get; set; }
    }
}
