/*
 * Photon helpers: one reads the cube-type table stored under a given response parameter key,
 * parses it and wraps it read-only; the other builds a request with an opcode and an empty
 * parameter dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Svelto.DataStructures;

internal static class PhotonRequestUtility
{
    internal static ReadOnlyDictionary<CubeTypeID, ItemDefinition2> ParseCubeTypes(OperationResponse operationResponse, byte operationCode)
    {
        // The cast throws if the parameter is missing or of another type.
        var dictionaryStringList = (Dictionary<string, Hashtable>)operationResponse.Parameters[operationCode];

        var dictionary = CubeTypeParser.ParseCubeTypes(dictionaryStringList);

        return new ReadOnlyDictionary<CubeTypeID, ItemDefinition2>(dictionary);
    }

    internal static OperationRequest CreateOperationRequest(byte operationCode)
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.OperationCode = operationCode;
        var parameters = new Dictionary<byte, object>();
        operationRequest.Parameters = parameters;
        return operationRequest;
    }
}
