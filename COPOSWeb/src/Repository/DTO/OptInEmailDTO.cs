/*
 * Pairs an email option's id, name and help text with an OptIn flag. The second constructor copies
 * the first three from an OptInEmail and takes the flag as a separate argument.
 */
namespace COPOSWeb.Repository.DTO
{
    public class OptInEmailDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string HelpText { get; set; }
        public bool OptIn { get; set; }

        public OptInEmailDTO()
        { }

        public OptInEmailDTO(OptInEmail op, bool optIn)
        {
            Id = op.Id;
            Name = op.Name;
            HelpText = op.HelpText; 
            OptIn = optIn;
        }
    }
}
