interface VisualsComponent
{
    /// <summary>
    /// How many of the machine's thrusters share this one's up and down pitch faces, each a
    /// separate int with its own setter.
    /// </summary>
    int GetUpFaceCount();
    void SetUpLinks( int count );
    int GetDownFaceCount();
    void SetDownLinks( int count );
}
