/*
 * Creates the database's objects in one migration step by running a single SQL script kept as a
 * constant.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace COPOSWeb.Migrations
{
    /// <inheritdoc />
    public partial class COPOS_DB_MAIN_CREATE : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // suppressTransaction runs the script outside the migration transaction, which
            // statements that cannot run inside a transaction need.
            migrationBuilder.Sql(
                sql: COPOSWeb.EF.DatabaseConsts.AllObjectsScript,
                suppressTransaction: true
                );
        }

    }
}
