/*
 * Player id service. RegisterProvider loads the id from a store or creates it.
 */
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.Services.UserService
{
    public interface IUserService : IProvider
    {
        void RegisterProvider(IDataStore db);
        string GetUserID();
    }
}
