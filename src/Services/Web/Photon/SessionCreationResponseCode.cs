/*
 * Three outcomes of creating a session: created, already in one, or an error.
 */
namespace Services.Web.Photon
{
    public enum SessionCreationResponseCode
    {
        SessionCreated,
        AlreadyInSession,
        SessionCreateError,
    }
}
