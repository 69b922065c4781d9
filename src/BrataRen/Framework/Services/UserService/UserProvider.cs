using System;
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.Services.UserService
{
    /// <summary>
    /// The player's id: made once on the first run and kept in the store from then on.
    /// </summary>
    public class UserProvider : IUserService
    {
        const string USER_ID_KEY = "user_id";
        string userId;

        public void Awake() { }
        public void Start() { }
        public void Destroy() { }

        public void RegisterProvider(IDataStore db)
        {
            userId = db.GetString(USER_ID_KEY);
            if (string.IsNullOrEmpty(userId))
            {
                userId = Guid.NewGuid().ToString("N");
                ((IWDataStore)db).SetString(USER_ID_KEY, userId, true);
            }
        }

        public string GetUserID()
        {
            return userId;
        }
    }
}
