/*
 * Static helpers for social features: checking a username entered by the local user, turning a
 * SocialReason into a display message, and a Transform ancestry test. Message text comes from the
 * localized StringTable, with StringLookup supplying keys, placeholder tokens and format patterns.
 */
using System;
using UnityEngine;

static class SocialReasonMessages
{
    /// <summary>
    /// Fails with a localized error when TextSanitizer.TryCleanName rejects the name or when the
    /// name equals the signed-in user's name ignoring case; on success error stays empty. username
    /// goes by ref into the sanitizer, so the self check compares whatever value it leaves there.
    /// </summary>
    public static bool TryValidateUsername(ref string username, out string error)
    {
        error = string.Empty;

        if (!TextSanitizer.TryCleanName(ref username))
        {
            error = StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_INVALID_USERNAME.ToString());
            return false;
        }

        if (username.Equals(Authentication.User.Instance().Username, StringComparison.InvariantCultureIgnoreCase))
        {
            error = StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Four reasons load a template and replace one placeholder token with the username; the
    /// blocked-you case keys its template by the enum name itself. Every other reason uses
    /// string.Format with a looked-up pattern, a localized prefix, the username and the reason's
    /// own localized text.
    /// </summary>
    public static string GetReasonMessage(string username, SocialReason reason)
    {
        string message = string.Empty;

        if (reason == SocialReason.STR_SOCIAL_REASON_INVITEE_ALREADY_IN_PLATOON)
        {
            message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458717680)).Replace(StringLookup.Lookup(1458703191), username);
        }
        else if (reason == SocialReason.STR_SOCIAL_REASON_USER_NOT_ONLINE)
        {
            message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458717649)).Replace(StringLookup.Lookup(1458703191), username);
        }
        else if (reason == SocialReason.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST)
        {
            message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458717496)).Replace(StringLookup.Lookup(1458703191), username);
        }
        else if (reason == SocialReason.STR_SOCIAL_REASON_USER_BLOCKED_YOU)
        {
            message = StringTableBase<StringTable>.Instance.GetString(reason.ToString()).Replace(StringLookup.Lookup(1458703191), username);
        }
        else
        {
            message = string.Format(StringLookup.Lookup(1458717476),
                                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458717448)),
                                    username,
                                    StringTableBase<StringTable>.Instance.GetString(reason.ToString()));
        }

        return message;
    }

    /// <summary>
    /// True only for a strict ancestor: the loop climbs parent links and compares each parent. For
    /// A→B→C, IsDescendantOf(A, C) sees C.parent = B, then B.parent = A and returns true; a null
    /// ancestor returns false because the loop stops at the root before comparing.
    /// </summary>
    public static bool IsDescendantOf(Transform ancestor, Transform child)
    {
        for (; child.parent != null; child = child.parent)
        {
            if (child.parent == ancestor)
            {
                return true;
            }
        }

        return false;
    }
}
