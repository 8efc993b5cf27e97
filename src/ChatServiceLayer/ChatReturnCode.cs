/*
 * Lists the result codes a chat operation can report, with explicit numbers so that each code
 * keeps its value.
 */
using Svelto.ServiceLayer;

namespace ChatServiceLayer
{
    /// <summary>
    /// The underlying type is short, so codes travel as 16-bit values, and a zeroed value reads as
    /// None.
    /// </summary>
    public enum ChatReturnCode : short
    {
        /// <summary>
        /// This code will never be sent
        /// </summary>
        None = 0,
        UnexpectedError = 1,
        Flood = 2,
        Muted = 3,
        NotOnline = 4,
        DoesNotExist = 5,
        NoConnection = 6, /* only applicable to CloudChat */
        ModeratorsOnly = 7,
        AdminsOnly = 8,
        SanctionAlreadyExists = 9,
        AlreadyWarned = 10,
        NoSanctionExists = 11,
        MaintenanceMode = 12,
        ChannelExists = 13,
        IncorrectPassword = 14,
        ChannelNotExists = 15,
        PasswordRequired = 16,
        ChannelExpired = 17
    }
}
