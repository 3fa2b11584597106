// Stand-in for ABP's current-user and account profile services (not served by any registry here):
// both read the signed-in user's claims from Blazor's authentication state.
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectExtending;
using Volo.Abp.Users;

namespace Volo.Abp.ObjectExtending
{
    public class ExtensibleObject
    {
        public Dictionary<string, object?> ExtraProperties { get; } = new();
    }
}

namespace Volo.Abp.Users
{
    public interface ICurrentUser
    {
        bool IsAuthenticated { get; }

        string? UserName { get; }

        string? Name { get; }

        string? SurName { get; }

        string? PhoneNumber { get; }

        string? FindClaimValue(string claimType);
    }

    public class CurrentUser : ICurrentUser, IScopedDependency
    {
        private readonly AuthenticationStateProvider _authenticationStateProvider;

        public CurrentUser(AuthenticationStateProvider authenticationStateProvider)
        {
            _authenticationStateProvider = authenticationStateProvider;
        }

        // The provider of a circuit or a test hands back an already completed task.
        private ClaimsPrincipal Principal => _authenticationStateProvider.GetAuthenticationStateAsync().GetAwaiter().GetResult().User;

        public bool IsAuthenticated => Principal.Identity?.IsAuthenticated == true;

        public string? UserName => FindClaimValue(ClaimTypes.Name);

        public string? Name => FindClaimValue(ClaimTypes.GivenName);

        public string? SurName => FindClaimValue(ClaimTypes.Surname);

        public string? PhoneNumber => FindClaimValue(ClaimTypes.MobilePhone);

        public string? FindClaimValue(string claimType) => Principal.FindFirst(claimType)?.Value;
    }
}

namespace Volo.Abp.Account
{
    /// <summary>
    /// Carries only ExtraProperties, unlike ABP's ProfileDto, which also has UserName, Email, Name,
    /// Surname and PhoneNumber.
    /// </summary>
    public class ProfileDto : ExtensibleObject
    {
    }

    public interface IProfileAppService
    {
        Task<ProfileDto> GetAsync();
    }

    public class ProfileAppService : IProfileAppService, ITransientDependency
    {
        public const string AvatarClaimType = "picture";

        private readonly ICurrentUser _currentUser;

        public ProfileAppService(ICurrentUser currentUser)
        {
            _currentUser = currentUser;
        }

        /// <summary>
        /// Builds the profile from the signed-in user's claims, where ABP's service loads the user
        /// from the identity store.
        /// </summary>
        public Task<ProfileDto> GetAsync()
        {
            var profile = new ProfileDto();
            var avatar = _currentUser.FindClaimValue(AvatarClaimType);
            if (avatar != null)
            {
                profile.ExtraProperties["Avatar"] = avatar;
            }
            return Task.FromResult(profile);
        }
    }
}
