/*
 * Plain pair of a label string and an integer index.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class LabelEntry
{
  public string Label;
  public int Index;
}
