/*
 * Holds a name and decimal number pair, with an optional inactive flag.
 */
namespace COPOSWeb.Repository;

public class CfdaNumber
{
    public int Id { get; set; }

    public string Cfdaname { get; set; } = null!;

    public decimal Cfdanumber1 { get; set; }

    public bool? Inactive { get; set; }
}
