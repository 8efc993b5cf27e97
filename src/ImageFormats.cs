/// <summary>
/// Enumerates Jpg as 0 and Png as 1.
/// </summary>
enum ImageFormats
{
    Jpg = 0,
    Png = 1,
}
