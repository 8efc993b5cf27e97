/*
 * Short-backed error codes whose numbers jump from 0 to 8, so each is a fixed value, not an index.
 */
namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerErrorCode : short
    {
        None = 0,
        DatabaseError = 8,
        UnexpectedError = 9,
        WrongNumberOfAuthParams = 10
    }
}
