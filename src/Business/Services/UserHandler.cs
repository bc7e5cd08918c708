namespace GALREVAN.Identity.Business.Services
{
    public class UserRepository : IUserRepository
    {
    }

    public class UserHandler : IUserHandler
    {
    }
}
