/*
 * Abstract base for Photon commands whose server-error state gets an alternative behaviour that
 * quits the application. It runs at priority 9 without retries and registers itself with the
 * shared services on Execute.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using WebServices;

internal abstract class QuitOnErrorCommand : PhotonCommandBase
{
    public QuitOnErrorCommand(string name, string message, int id) : base(name, message, id)
    {
        ServiceBehaviour behaviour = this.ServerErrorState;
        behaviour.SetAlternativeBehaviour(new Action(QuitOnErrorCommand.QuitApplication), StringLookup.Lookup(1458736218));
    }

    protected override short Priority()
    {
        return 9;
    }

    public override void Execute()
    {
        SharedServices.GetInstance().AddHandler(new ServiceRegistration(this));
    }

    public override void HandleOperationResponse(OperationResponse response)
    {
        // Return code 125 raises QuitDueToMaintenanceException and 12 raises EACException, each
        // carrying the debug message; other codes get the base handling.
        if (response.ReturnCode == 125)
        {
            throw new QuitDueToMaintenanceException(response.DebugMessage);
        }
        if (response.ReturnCode == 12)
        {
            throw new EACException(response.DebugMessage);
        }
        base.HandleOperationResponse(response);
    }

    protected override byte RetryCount()
    {
        return 0;
    }

    private static void QuitApplication()
    {
        Application.Quit();
    }
}
