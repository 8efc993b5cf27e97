/*
 * Pairs a brawl's general parameters with its detailed display and rule parameters, both set once
 * when the result is constructed.
 */
namespace Services.Web.Photon
{
    public class GetBrawlRequestResult
    {
        public readonly BrawlClientParameters BrawlParameters;

        public readonly BrawlClientDetailsParameters Details;

        public GetBrawlRequestResult(BrawlClientParameters brawlParameters, BrawlClientDetailsParameters details)
        {
            BrawlParameters = brawlParameters;
            Details = details;
        }
    }
}
