/*
 * Holds an agency name, a font scale and the board members' names for a sign-in sheet.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.BoardReport
{
    public class BoardSignInSheetViewModel
    {
        public string AgencyName { get; set; }
        public decimal FontMultiplier { get; set; }

        public List<string> BoardMembers { get; set; }
    }
}
