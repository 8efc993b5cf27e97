namespace Services.Web.Photon
{
    /// <summary>
    /// An error code that the web services answer with; its name is the key of its text in the
    /// string table.
    /// </summary>
    public enum WebServicesErrorCode : short
    {
    }
}
