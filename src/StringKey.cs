/*
 * Wraps one string in a struct whose Value only the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExitGames.Client.Photon;
using Svelto.IoC;
using UnityEngine;

internal struct StringKey
{
    public readonly string Value;

    public StringKey(string value)
    {
        Value = value;
    }
}
