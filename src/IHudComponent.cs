/*
 * HUD component that shows, hides, refreshes and sets label text with a value.
 */
using Svelto.ES.Legacy;

interface IHudComponent : IComponent
{
    void Show();
    void Hide();
    void Refresh();
    void SetLabelText( string text, int value );
}
