/*
 * Flattens a board member record into a transfer object. A parameterless constructor leaves it
 * empty for filling by initializer, and a copying constructor takes each field straight from a
 * BoardMember entity. The copy applies no defaults, so null strings and dates pass through as
 * null.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class BoardMemberDTO
    {
        public int BoardMemberId { get; set; }
        public string? Fname { get; set; }
        public string? MiddleInitial { get; set; }
        public string Lname { get; set; }
        public string? Suffix { get; set; }
        public int AgencyId { get; set; }
        public int SectorId { get; set; }
        public string? Position { get; set; }
        public string? Title { get; set; }
        public string? County { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public DateTime? StartTerm { get; set; }
        public DateTime? EndTerm { get; set; }
        public string? RepresentativeFname { get; set; }
        public string? RepresentativeLname { get; set; }
        public string? Organization { get; set; }
        public string? Committees { get; set; }
        public string Geographic { get; set; }
        public bool Disposed { get; set; }
        /// <summary>
        /// DateCreated is not nullable, so an object made with the parameterless constructor holds
        /// DateTime.MinValue here until it is set.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public DateTime? BoardStartDate { get; set; }
        public string? Extension { get; set; }

        /// <summary>
        /// Leaves every property at its default: 0 for ids, false for Disposed, null for strings
        /// and nullable dates.
        /// </summary>
        public BoardMemberDTO() { }
        /// <summary>
        /// Copies all 23 properties one by one; a null boardMember throws NullReferenceException on
        /// the first read. A property added to the class stays at its default after this copy
        /// unless it also gets an assignment here.
        /// </summary>
        public BoardMemberDTO(BoardMember boardMember)
        {
            BoardMemberId = boardMember.BoardMemberId;
            Fname = boardMember.Fname;
            Lname = boardMember.Lname;
            MiddleInitial = boardMember.MiddleInitial;
            Suffix = boardMember.Suffix;
            AgencyId = boardMember.AgencyId;
            SectorId = boardMember.SectorId;
            Position = boardMember.Position;
            Title = boardMember.Title;
            County = boardMember.County;
            Phone = boardMember.Phone;
            Email = boardMember.Email;
            StartTerm = boardMember.StartTerm;
            EndTerm = boardMember.EndTerm;
            RepresentativeFname = boardMember.RepresentativeFname;
            RepresentativeLname = boardMember.RepresentativeLname;
            Organization = boardMember.Organization;
            Committees = boardMember.Committees;
            Geographic = boardMember.Geographic;
            Disposed = boardMember.Disposed;
            DateCreated = boardMember.DateCreated;
            BoardStartDate = boardMember.BoardStartDate;
            Extension = boardMember.Extension;
        }
    }

}
