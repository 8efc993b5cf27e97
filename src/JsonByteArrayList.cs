/*
 * Parses JSON text holding an array of number arrays into one byte array per inner array, in
 * order, returned by GetChunks.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;

sealed class JsonByteArrayList
{
    readonly FasterList<byte[]> _files;

    public JsonByteArrayList(string text)
    {
        var deserialize = (List<object>)RoboCraft.MiniJSON.Json.Deserialize(text);

        _files = new FasterList<byte[]>();

        for (int d = 0; d < deserialize.Count; d++)
        {
            var current = (List<object>) deserialize[d];

            var aux = new byte[current.Count];
            for (int i = 0; i < current.Count; i++)
            {
                // Convert.ToByte throws OverflowException for any number outside 0 to 255.
                aux[i] = Convert.ToByte(current[i]);
            }

            _files.Add(aux);
        }
    }

    public FasterList<byte[]> GetChunks()
    {
        return _files;
    }
}
