namespace Services.Web.Photon
{
    /// <summary>
    /// Keys of the web services' operation parameters; each must match the server's number. The
    /// anti-cheat token goes under the same key as in the single-player service.
    /// </summary>
    public enum WebServicesParameterCode : byte
    {
        EacToken = 12,
    }
}
