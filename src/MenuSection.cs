/// <summary>
/// Enumerates five menu sections, Movements through SearchBy, numbered 0 to 4.
/// </summary>
enum MenuSection
{
    Movements = 0,
    Weapons = 1,
    CPU = 2,
    SortBy = 3,
    SearchBy = 4,
}
