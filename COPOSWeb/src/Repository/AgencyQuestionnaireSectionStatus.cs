/*
 * Per-agency state of one questionnaire section: who saved it last and when, whether it is
 * complete, and MelbenexComments text.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireSectionStatus
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int AgencyQuestionnaireSectionId { get; set; }
        public int? LastSavedById { get; set; }
        public DateTime? LastSaved { get; set; }
        public bool Complete { get; set; }
        public string MelbenexComments { get; set; }
    }
}
