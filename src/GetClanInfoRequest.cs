/*
 * Builds a Photon operation request from the fields of an injected ClanData2 and parses the reply
 * into an array of ClanInfo records. Inject must come before sending, because
 * CreateOperationRequest reads the name, tier, rating, points and allowed types into numbered
 * parameter keys. ParseResponse expects the parameter under key 42 to hold an array of Hashtables,
 * one per clan, and converts each with ClanInfo.FromHashtable.
 */
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetClanInfoRequest : RequestBase2<SocialServiceLayer.ClanInfo[]>, IRequestPayload2, IServiceRequest<ClanData2>, IAnswerOnComplete<SocialServiceLayer.ClanInfo[]>, IServiceRequest
{
    private ClanData2 searchData;


    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode() ,
            Parameters = new System.Collections.Generic.Dictionary<byte, object>
            {
                {
                    ( byte )39,
                    this.searchData.name
                },
                {
                    ( byte )40,
                    this.searchData.tier
                },
                {
                    ( byte )41,
                    this.searchData.rating
                },
                {
                    ( byte )43,
                    this.searchData.points
                },
                {
                    ( byte )34,
                    this.searchData.allowedTypes
                }
            }
        };
    }

    public void Inject( ClanData2 data )
    {
        this.searchData = data;
    }

    protected override byte GetOperationCode()
    {
        return ( byte )32;
    }

    protected override SocialServiceLayer.ClanInfo[] ParseResponse( OperationResponse response )
    {
        // A reply without key 42 throws KeyNotFoundException, and a value of another type throws
        // InvalidCastException. An empty array yields an empty result.
        Hashtable[] array = ( Hashtable[] )( ( System.Collections.Generic.Dictionary<byte, object> )response.Parameters ) [( byte )42];
        SocialServiceLayer.ClanInfo[] array2 = new SocialServiceLayer.ClanInfo[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            Hashtable hashtable = array[i];
            // The result keeps the reply's order, one entry for each Hashtable.
            array2[i] = SocialServiceLayer.ClanInfo.FromHashtable( hashtable );
        }
        return array2;
    }

    public GetClanInfoRequest() : base( StringLookup.Lookup( 1458767358 ), "Game", 0 )
    {

    }
}
