/// <summary>
/// Two float parameters, read and written independently of each other.
/// </summary>
interface IDualParameter
{
    float GetFirstParam();
    void SetFirstParam(float value);
    float GetSecondParam();
    void SetSecondParam(float value);
}
