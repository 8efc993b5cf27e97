/*
 * Groups named files as a map from string key to raw bytes.
 */
using System.Collections.Generic;

sealed class FileBundle
{
    public IDictionary<string, byte[]> files;
}
