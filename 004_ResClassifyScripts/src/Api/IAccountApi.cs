using ResClassify.Scripts.Bean.Account;
using Retrofit.Methods;
using Retrofit.Parameters;

namespace ResClassify.Scripts.Api
{
    /// <summary>
    /// Retrofit declarations for the account: signing out, the user's name, and the session and
    /// files for the avatar.
    /// </summary>
    public interface IAccountApi
    {
        [Delete("/v1.0/tokens/{access_token}")]
        IObservable<string> Logout([Path("access_token")] string accessToken);

        [Put("/v1.0/users/{user_id}")]
        IObservable<UserInfoBody> ModifyUserInfo([Path("user_id")] string userId, [Body] UserInfoBody userInfoBody);

        [Get("/v1.0/users/avatar_session")]
        IObservable<SetAvatarSessionInfo> GetCommonSession();

        [Get("/v1.0/avatars/{path}")]
        IObservable<string> GetAvatar([Path("path")] string path);
    }
}
