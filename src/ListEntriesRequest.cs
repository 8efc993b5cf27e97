/*
 * Chat request with operation code 11 and no parameters, whose response is parsed into a list of
 * PlatoonInfo entries.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ListEntriesRequest : ChatRequestBase<IEnumerable<PlatoonInfo>>, IListEntriesRequest, IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>> {
	public ListEntriesRequest() : base(StringLookup.Lookup(1458748292), StringLookup.Lookup(1458748371), 0) {
	}

	protected override byte GetOperationCode() {
		return 11;
	}

	protected override OperationRequest BuildOperationRequest() {
		return new OperationRequest();
	}

	protected override IEnumerable<PlatoonInfo> ParseResponse(OperationResponse response) {
		// Key 18 holds one hashtable per entry; when the key is absent an empty array is returned
		// rather than null.
		if (response.Parameters.ContainsKey(18)) {
			Hashtable[] entries = (Hashtable[])response.Parameters[18];
			List<PlatoonInfo> result = new List<PlatoonInfo>(entries.Length);
			foreach (Hashtable entry in entries) {
				result.Add(PlatoonInfo.FromHashtable(entry));
			}
			return result;
		}
		return new PlatoonInfo[0];
	}
}
