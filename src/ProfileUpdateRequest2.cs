using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Photon operation that sends three name strings as one profile update.
/// </summary>
internal sealed class ProfileUpdateRequest2 : ServiceCommandBase, IPhotonOperation2, IServiceRequest<NameTriple>, IAnswerOnComplete, IServiceRequest
{
  private string primaryValue;
  private string secondaryValue;
  private string tertiaryValue;

  public ProfileUpdateRequest2() : base(StringLookup.Lookup(1458767285), StringLookup.Lookup(1458767251), 0)
  {
  }

  [SpecialName]
  protected override byte GetOperationCode()
  {
    return 46;
  }

  /// <summary>
  /// Parameter keys 31, 44 and 1 must match what the receiver expects. The values are whatever
  /// Inject last stored, and null if Inject was never called.
  /// </summary>
  protected override OperationRequest CreateOperationRequest()
  {
    return new OperationRequest()
    {
      OperationCode = this.GetOperationCode(),
      Parameters = (Dictionary<byte, object>) new Dictionary<byte, object>()
      {
        {
          (byte) 31,
          (object) this.primaryValue
        },
        {
          (byte) 44,
          (object) this.secondaryValue
        },
        {
          (byte) 1,
          (object) this.tertiaryValue
        }
      }
    };
  }

  public void Inject(NameTriple a)
  {
    this.primaryValue = a.Primary;
    this.secondaryValue = a.Secondary;
    this.tertiaryValue = a.Tertiary;
  }
}
