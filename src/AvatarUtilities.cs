/*
 * Loads the default and placeholder avatar textures from Resources once each and keeps them in
 * static fields, decodes avatar image bytes into a texture, maps a username's hash to a preset
 * avatar index and reads the current user's name.
 */
using UnityEngine;
using System;


internal static class AvatarUtilities
{
    static Texture2D s_defaultAvatar = null;
    static Texture2D s_placeholderAvatar = null;

    public static Texture2D GetDefaultAvatar()
    {
        // A failed load leaves the field null, so the next call tries the load again.
        if (s_defaultAvatar == null)
            s_defaultAvatar = Resources.Load<Texture2D>(StringLookup.Lookup(1458743158));

        return s_defaultAvatar;
    }

    public static Texture2D GetPlaceholderAvatar()
    {
        if (s_placeholderAvatar == null)
            s_placeholderAvatar = Resources.Load<Texture2D>(StringLookup.Lookup(1458743131));

        return s_placeholderAvatar;
    }

    public static Texture2D DecodeAvatar(ImageData imageData)
    {
        if (imageData.ImageBytes == null)
            return null;

        // LoadImage replaces the size and format given here with those of the decoded image.
        Texture2D texture = new Texture2D(100, 100, TextureFormat.DXT1, false);

        try
        {
            texture.LoadImage(imageData.ImageBytes);
        }
        catch (System.Exception ex)
        {
            Utility.Console.LogError(StringLookup.Lookup(1458743117) + ex);
            return null;
        }
        return texture;
    }

    public static int GetAvatarIndex(string username)
    {
        // The hash is reduced into 0 to COUNT-1; for example, a hash of -7 with a COUNT of 5 gives
        // 7 % 5 = 2.
        return (System.Math.Abs(username.GetHashCode()) % PresetAvatarMap.COUNT);
    }

    public static string GetCurrentUsername()
    {
        return Authentication.User.Instance().Username;
    }
}
