/*
 * Describes a board sector and supplies the three sectors as a fixed list built in code.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class BoardSectorDTO
    {
        public int BoardSectorId { get; set; }
        public string? SectorShortName { get; set; }
        public string? SectorLongName { get; set; }
        public bool HasVacancy { get; set; }

        /// <summary>
        /// Builds a new list on each call, so changing the result never affects later calls. Ids 1,
        /// 2 and 3 map to Public, Private and Low Income, with short and long names; HasVacancy is
        /// left false for every entry.
        /// </summary>
        public static List<BoardSectorDTO> GetBoardSectorDTOs()
        {
            var boardSectors = new List<BoardSectorDTO>();

            boardSectors.Add(new BoardSectorDTO
            {
                BoardSectorId = 1,
                SectorLongName = "Public Sector",
                SectorShortName = "Public",
            });

            boardSectors.Add(new BoardSectorDTO
            {
                BoardSectorId = 2,
                SectorLongName = "Private Sector",
                SectorShortName = "Private",
            });

            boardSectors.Add(new BoardSectorDTO
            {
                BoardSectorId = 3,
                SectorLongName = "Low Income Sector",
                SectorShortName = "Low Income",
            });

            return boardSectors;
        }
    }
}
