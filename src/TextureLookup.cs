/*
 * Holds two string-keyed dictionaries, one mapping to textures and one to texture names; the
 * constructor keeps the references it is given.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class TextureLookup
{
    public Dictionary<string, string> TextureNames;

    public Dictionary<string, Texture2D> Textures;

    public TextureLookup(Dictionary<string, Texture2D> textures, Dictionary<string, string> textureNames)
    {
        this.Textures = textures;
        this.TextureNames = textureNames;
    }
}
