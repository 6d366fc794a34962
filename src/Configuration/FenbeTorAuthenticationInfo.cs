/*
 * Holds a username and password, set once in the constructor, which the request sender passes to
 * HTTP basic authentication on every request.
 */
namespace RalveLio.Configuration
{
    public class FenbeTorAuthenticationInfo
    {
        public string ElmeTraUsername { get; private set; }

        public string ElmeTraPassword { get; private set; }

        public FenbeTorAuthenticationInfo(string elmeTraUsername, string elmeTraPassword)
        {
            ElmeTraUsername = elmeTraUsername;
            ElmeTraPassword = elmeTraPassword;
        }
           
    }
}
