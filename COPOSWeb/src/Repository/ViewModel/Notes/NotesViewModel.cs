/*
 * Models notes in two nested shapes: a section holding notes per question, and an initiative
 * holding notes grouped by indicator type. NotesViewModel carries one of each, and either stays
 * null unless assigned.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Notes
{
    public class NotesViewModel
    {
        public SectionNotesViewModel SectionNotes { get; set; }

        public InitiativeNotesViewModel InitiativeNotes { get; set; }
    }

    public class SectionNotesViewModel
    {
        public string SectionName { get; set; }

        public List<QuestionNotesViewModel> Notes { get; set; }
    }

    public class QuestionNotesViewModel
    {
        public string QuestionText { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Each question row carries two note strings, Note and YtyNote, held apart.
        /// </summary>
        public string YtyNote { get; set; }
    }

    public class InitiativeNotesViewModel
    {
        public string InitiativeName { get; set; }

        public List<IndicatorTypeNotesViewModel> IndicatorTypes { get; set; }
    }

    public class IndicatorTypeNotesViewModel
    {
        public string IndicatorTypeText { get; set; }

        public List<IndicatorNoteViewModel> Notes { get; set; }
    }

    /// <summary>
    /// This is the leaf of the initiative path: one indicator's text and its note.
    /// </summary>
    public class IndicatorNoteViewModel
    {
        public string IndicatorText { get; set; }

        public string Note { get; set; }
    }
}
