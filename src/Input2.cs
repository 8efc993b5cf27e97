/// <summary>
/// The prompt that the game's start waits on when it comes up in a multiplayer game without a
/// completed reload: once shown, it stays active until the player presses a key.
/// </summary>
internal sealed class Input2
{
    private bool promptActive;

    public void ShowPrompt()
    {
        this.promptActive = true;
    }

    public bool IsPromptActive()
    {
        if (this.promptActive && UnityEngine.Input.anyKeyDown)
        {
            this.promptActive = false;
        }
        return this.promptActive;
    }
}
