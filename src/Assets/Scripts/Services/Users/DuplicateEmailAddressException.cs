/*
 * Memberless exception; catch blocks can tell it apart only by type.
 */
using System;

namespace Assets.Scripts.Services.Users
{
    public class DuplicateEmailAddressException : Exception
    {

    }
}
