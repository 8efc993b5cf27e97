interface VisualsComponent
{
    /// <summary>
    /// Health and max health are separate ints with their own setters.
    /// </summary>
    int GetHealth();
    void SetHealth( int health );
    int GetMaxHealth();
    void SetMaxHealth( int maxHealth );
}
