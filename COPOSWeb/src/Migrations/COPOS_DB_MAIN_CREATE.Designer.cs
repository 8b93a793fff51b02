using COPOSWeb.Repository;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace COPOSWeb.Migrations
{
    [DbContext(typeof(COPOSWebContext))]
    [Migration("20240101000000_COPOS_DB_MAIN_CREATE")]
    partial class COPOS_DB_MAIN_CREATE
    {
    }
}
