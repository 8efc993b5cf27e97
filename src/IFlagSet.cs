/// <summary>
/// Eight independent booleans, numbered One to Eight, each with its own getter and setter; the
/// interface neither groups them nor relates one flag to another.
/// </summary>
interface IFlagSet
{
    bool GetFlagOne();
    void SetFlagOne(bool value);
    bool GetFlagTwo();
    void SetFlagTwo(bool value);
    bool GetFlagThree();
    void SetFlagThree(bool value);
    bool GetFlagFour();
    void SetFlagFour(bool value);
    bool GetFlagFive();
    void SetFlagFive(bool value);
    bool GetFlagSix();
    void SetFlagSix(bool value);
    bool GetFlagSeven();
    void SetFlagSeven(bool value);
    bool GetFlagEight();
    void SetFlagEight(bool value);
}
