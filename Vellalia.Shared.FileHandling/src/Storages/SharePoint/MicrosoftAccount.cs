/*
 * Wraps an MSAL account's username, environment and home account id in a type with value equality,
 * so two instances for the same account compare equal and hash alike.
 */
using Microsoft.Identity.Client;

namespace Vellalia.Shared.FileHandling.Storages.SharePoint
{
    class MicrosoftAccount : IAccount
    {
        /// <summary>
        /// Copies the values out of any IAccount, such as a cached one, so the copy gets this
        /// class's equality instead of the source's.
        /// </summary>
        public MicrosoftAccount(IAccount account)
        {
            Username = account.Username;
            Environment = account.Environment;
            HomeAccountId = account.HomeAccountId;
        }

        public MicrosoftAccount(string username, string environment, AccountId homeAccountId)
        {
            Username = username;
            Environment = environment;
            HomeAccountId = homeAccountId;
        }

        public string Username { get; }
        public string Environment { get; }
        public AccountId HomeAccountId { get; }

        public override bool Equals(object obj)
        {
            return obj is MicrosoftAccount account && Equals(account);
        }

        /// <summary>
        /// Mixes the three values Equals compares, using 397 as the multiplier. The unchecked block
        /// lets the multiplication wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Username != null ? Username.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Environment != null ? Environment.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (HomeAccountId.Identifier != null ? HomeAccountId.Identifier.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Case-sensitive ordinal comparison; the home account id is compared only by its
        /// Identifier string.
        /// </summary>
        protected bool Equals(MicrosoftAccount other)
        {
            return string.Equals(Username, other.Username)
                   && string.Equals(Environment, other.Environment)
                   && string.Equals(HomeAccountId.Identifier, other.HomeAccountId.Identifier);
        }
    }
}
