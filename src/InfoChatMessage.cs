/// <summary>
/// A text-only chat entry that reports itself neither enabled nor valid, and renders as the info
/// colour tag followed by its display name.
/// </summary>
internal sealed class InfoChatMessage : ResourceEntry
{
  public InfoChatMessage(string text) : base(text, null) 
  { 
  }
  [System.Runtime.CompilerServices.SpecialName] 
  public override bool IsEnabled() 
  { 
    return false; 
  }
  [System.Runtime.CompilerServices.SpecialName] 
  public override bool IsValid() 
  { 
    return false; 
  }
  public override string ToString() 
  { 
    System.Text.StringBuilder builder = new System.Text.StringBuilder(); 
    // The tag is appended before the name, so it comes first in the output.
    builder.Append(ChatColours.GetColourTag(ChatColours.ColourCode.Info)); 
    builder.Append(GetDisplayName()); 
    return builder.ToString(); 
  }
}
