/*
 * Carries a user type's id and name, either filled in by hand or copied from a UserType entity.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UserTypeDTO
    {
        public UserTypeDTO() { }
        public UserTypeDTO(UserType userType) {
            Id = userType.Id;
            UserTypeName = userType.UserTypeName;
        }
        public int Id { get; set; }
        public string? UserTypeName { get; set; }
    }
}
